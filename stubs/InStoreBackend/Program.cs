// Stand-in for the in-store backend: `dotnet run --project stubs/InStoreBackend --urls http://127.0.0.1:5080`.
InStoreBackend.InStoreBackendServer.Build(args).Run();
