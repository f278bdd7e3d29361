// The start: brings the app up to its login page and reads the user's acts from standard input.
await InStore.Host.HostApp.Run(Console.In, Console.Out);
