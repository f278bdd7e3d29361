/*
 * Supplies ApiJsonSerializerContext with fixed, delegate-based metadata and write paths for
 * StoreInfo and for several IEnumerable contract types. StoreInfoPropInit describes each StoreInfo
 * property with typed getter and setter delegates. StoreInfoSerializeHandler writes a StoreInfo
 * straight to a Utf8JsonWriter and skips nullable members that hold null. Each public IEnumerable
 * property fetches its JsonTypeInfo from Options on first use and caches it in a backing field.
 * The matching Create_ method builds that info around a handler that writes a JSON array by
 * passing every element to the element type's own handler, and stamps this context as the info's
 * originating resolver.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Configuration;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountList;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ReasonCodes;
using InStoreBackend.Contracts.Stores;
using InStoreBackend.Contracts.StockInfo;

namespace InStoreBackend.Contracts
{
    public partial class ApiJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property descriptors for StoreInfo, one per array slot. Each getter and
        /// setter is a static lambda that casts the boxed object to StoreInfo, so an object of
        /// another type makes the cast throw InvalidCastException.
        /// </summary>
        private static JsonPropertyInfo[] StoreInfoPropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of infoN blocks below. Adding a StoreInfo property
            // means raising this to 11 and filling the new slot; otherwise a slot stays null or
            // the index goes out of range.
            var properties = new JsonPropertyInfo[10];

            // Null Converter, IgnoreCondition and NumberHandling leave those choices to the
            // options passed in. A null JsonPropertyName means no explicit JSON name, so the name
            // comes from PropertyName under the options' naming policy, which is camelCase for
            // this context.
            var info0 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).Id,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).Id = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = null
            };
            // CreatePropertyInfo binds these values to the given options, and the result fills
            // slot 0.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).StoreNo,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).StoreNo = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StoreNo",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // LocalStoreNo is int?, so the getter can return null. The null-forgiving operator in
            // the setter only silences nullability analysis, and null is still assigned.
            var info2 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).LocalStoreNo,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).LocalStoreNo = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LocalStoreNo",
                JsonPropertyName = null
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // ExternalNumber is declared string?, so a null value is representable in both
            // directions.
            var info3 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).ExternalNumber,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).ExternalNumber = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExternalNumber",
                JsonPropertyName = null
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).Name,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).Name = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).ExternalName,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).ExternalName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExternalName",
                JsonPropertyName = null
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            // IsActive is a plain bool, unlike the two bool? properties below, so it has no null
            // state and the serialize handler always writes it.
            var info6 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).IsActive,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).IsActive = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsActive",
                JsonPropertyName = null
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            // IsWebShop is bool?, so null, true and false are three distinct states.
            var info7 = new JsonPropertyInfoValues<bool?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).IsWebShop,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).IsWebShop = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsWebShop",
                JsonPropertyName = null
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new JsonPropertyInfoValues<bool?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).IsCentralWarehouse,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).IsCentralWarehouse = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsCentralWarehouse",
                JsonPropertyName = null
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // GlobalLocationNumber fills the last slot, index 9, which is why the array length is
            // 10.
            var info9 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InStoreBackend.Contracts.Stores.StoreInfo),
                Converter = null,
                Getter = static obj => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).GlobalLocationNumber,
                Setter = static (obj, value) => ((InStoreBackend.Contracts.Stores.StoreInfo)obj).GlobalLocationNumber = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "GlobalLocationNumber",
                JsonPropertyName = null
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // The returned array order matches the order in which StoreInfoSerializeHandler writes
            // the fields.
            return properties;
        }

        /// <summary>
        /// Writes one StoreInfo as a JSON object directly, without going through the property
        /// descriptors. Id, StoreNo and IsActive are non-nullable and always written, and each
        /// nullable member is written only when it holds a value. For example, a store whose only
        /// non-null optional member is LocalStoreNo yields four properties: Id, StoreNo,
        /// LocalStoreNo and IsActive.
        /// </summary>
        private void StoreInfoSerializeHandler(Utf8JsonWriter writer, InStoreBackend.Contracts.Stores.StoreInfo? value)
        {
            // A null StoreInfo becomes the JSON literal null, not an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Keys come from the PropName_ fields. The output order is fixed: Id, StoreNo,
            // LocalStoreNo, ExternalNumber, Name, ExternalName, IsActive, IsWebShop,
            // IsCentralWarehouse, GlobalLocationNumber.
            writer.WriteNumber(PropName_id, value.Id);
            writer.WriteNumber(PropName_storeNo, value.StoreNo);
            // This check is what omits a null LocalStoreNo entirely, matching the WhenWritingNull
            // default declared on the context.
            if (value.LocalStoreNo is not null)
            {
                writer.WritePropertyName(PropName_localStoreNo);
                // The nullable int is serialized through the context's NullableInt32 metadata
                // rather than with WriteNumber. Because of the check above, only a present value
                // reaches this call.
                JsonSerializer.Serialize(writer, value.LocalStoreNo, NullableInt32);
            }

            if (value.ExternalNumber is not null)
            {
                // WriteString writes the key and the string value in one call, and Utf8JsonWriter
                // escapes the text as JSON requires.
                writer.WriteString(PropName_externalNumber, value.ExternalNumber);
            }

            if (value.Name is not null)
            {
                writer.WriteString(PropName_name, value.Name);
            }

            if (value.ExternalName is not null)
            {
                writer.WriteString(PropName_externalName, value.ExternalName);
            }

            // Written unconditionally because bool has no null case, so false still appears in the
            // output.
            writer.WriteBoolean(PropName_isActive, value.IsActive);
            if (value.IsWebShop is not null)
            {
                writer.WritePropertyName(PropName_isWebShop);
                // Same pattern as LocalStoreNo, using the NullableBoolean metadata.
                JsonSerializer.Serialize(writer, value.IsWebShop, NullableBoolean);
            }

            if (value.IsCentralWarehouse is not null)
            {
                writer.WritePropertyName(PropName_isCentralWarehouse);
                JsonSerializer.Serialize(writer, value.IsCentralWarehouse, NullableBoolean);
            }

            if (value.GlobalLocationNumber is not null)
            {
                writer.WriteString(PropName_globalLocationNumber, value.GlobalLocationNumber);
            }

            // Must match the WriteStartObject above; without it the writer is left inside an
            // unfinished object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read calls Options.GetTypeInfo for exactly this type and caches the cast
        /// result in _IEnumerableAppConfig. Later reads return the cached instance without asking
        /// the options again.
        /// </summary>
        public JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>> IEnumerableAppConfig
            => _IEnumerableAppConfig ??= (JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>>)Options.GetTypeInfo(typeof(IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>));

        /// <summary>
        /// Builds the metadata for IEnumerable&lt;AppConfig&gt; for a given options instance. If
        /// TryGetTypeInfoForRuntimeCustomConverter returns true, the info it supplies is kept.
        /// Otherwise a collection info is created with no object creator and with
        /// IEnumerableAppConfigSerializeHandler as its write path.
        /// </summary>
        private JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>> Create_IEnumerableAppConfig(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>>(options, out JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>> info))
            {
                info = JsonMetadataServices.CreateIEnumerableInfo<IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>, InStoreBackend.Contracts.Configuration.AppConfig>(
                    options,
                    new JsonCollectionInfoValues<IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>>
                    {
                        ObjectCreator = null,
                        SerializeHandler = IEnumerableAppConfigSerializeHandler});
                // A null NumberHandling leaves number handling to the options rather than fixing
                // it on this collection.
                info.NumberHandling = null;
            }

            // This runs after both branches, so the returned info records this context as its
            // resolver whichever way it was obtained.
            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Writes the sequence as a JSON array and hands each element to AppConfigSerializeHandler.
        /// A null sequence writes null, an empty one writes [], and two elements write [ {…}, {…}
        /// ].
        /// </summary>
        private void IEnumerableAppConfigSerializeHandler(Utf8JsonWriter writer, IEnumerable<InStoreBackend.Contracts.Configuration.AppConfig>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            // The sequence is enumerated exactly once here. A lazily evaluated IEnumerable
            // therefore runs its producer once per serialization.
            foreach (var element in value)
            {
                AppConfigSerializeHandler(writer, element);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Uses the same lazy caching as IEnumerableAppConfig, backed by _IEnumerableConfigOption.
        /// </summary>
        public JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>> IEnumerableConfigOption
            => _IEnumerableConfigOption ??= (JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>>)Options.GetTypeInfo(typeof(IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>));

        /// <summary>
        /// Same construction as Create_IEnumerableAppConfig, with
        /// IEnumerableConfigOptionSerializeHandler as the write path.
        /// </summary>
        private JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>> Create_IEnumerableConfigOption(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>>(options, out JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>> info))
            {
                info = JsonMetadataServices.CreateIEnumerableInfo<IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>, InStoreBackend.Contracts.Configuration.ConfigOption>(
                    options,
                    new JsonCollectionInfoValues<IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>>
                    {
                        ObjectCreator = null,
                        SerializeHandler = IEnumerableConfigOptionSerializeHandler});
                info.NumberHandling = null;
            }

            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Writes null for a null sequence; otherwise writes an array whose elements each go
        /// through ConfigOptionSerializeHandler.
        /// </summary>
        private void IEnumerableConfigOptionSerializeHandler(Utf8JsonWriter writer, IEnumerable<InStoreBackend.Contracts.Configuration.ConfigOption>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                ConfigOptionSerializeHandler(writer, element);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached in _IEnumerableQuantityPerShelf after the first lookup from Options.
        /// </summary>
        public JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>> IEnumerableQuantityPerShelf
            => _IEnumerableQuantityPerShelf ??= (JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>>)Options.GetTypeInfo(typeof(IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>));

        /// <summary>
        /// Same construction as the other collection infos, with
        /// IEnumerableQuantityPerShelfSerializeHandler as the write path.
        /// </summary>
        private JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>> Create_IEnumerableQuantityPerShelf(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>>(options, out JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>> info))
            {
                info = JsonMetadataServices.CreateIEnumerableInfo<IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>, InStoreBackend.Contracts.CountGroup.QuantityPerShelf>(
                    options,
                    new JsonCollectionInfoValues<IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>>
                    {
                        ObjectCreator = null,
                        SerializeHandler = IEnumerableQuantityPerShelfSerializeHandler});
                info.NumberHandling = null;
            }

            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Writes null or an array. Each QuantityPerShelf element goes through
        /// QuantityPerShelfSerializeHandler, so element formatting is decided there, not here.
        /// </summary>
        private void IEnumerableQuantityPerShelfSerializeHandler(Utf8JsonWriter writer, IEnumerable<InStoreBackend.Contracts.CountGroup.QuantityPerShelf>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                QuantityPerShelfSerializeHandler(writer, element);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached in _IEnumerableItem after the first lookup from Options.
        /// </summary>
        public JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Items.Item>> IEnumerableItem
            => _IEnumerableItem ??= (JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Items.Item>>)Options.GetTypeInfo(typeof(IEnumerable<InStoreBackend.Contracts.Items.Item>));

        /// <summary>
        /// Same construction pattern, with IEnumerableItemSerializeHandler as the write path.
        /// </summary>
        private JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Items.Item>> Create_IEnumerableItem(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<IEnumerable<InStoreBackend.Contracts.Items.Item>>(options, out JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.Items.Item>> info))
            {
                info = JsonMetadataServices.CreateIEnumerableInfo<IEnumerable<InStoreBackend.Contracts.Items.Item>, InStoreBackend.Contracts.Items.Item>(
                    options,
                    new JsonCollectionInfoValues<IEnumerable<InStoreBackend.Contracts.Items.Item>>
                    {
                        ObjectCreator = null,
                        SerializeHandler = IEnumerableItemSerializeHandler});
                info.NumberHandling = null;
            }

            info.OriginatingResolver = this;
            return info;
        }

        /// <summary>
        /// Writes null or an array, delegating each Item to ItemSerializeHandler. An empty list
        /// writes [].
        /// </summary>
        private void IEnumerableItemSerializeHandler(Utf8JsonWriter writer, IEnumerable<InStoreBackend.Contracts.Items.Item>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (var element in value)
            {
                // Any null element is passed on as is, and the element handler decides how to
                // write it.
                ItemSerializeHandler(writer, element);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Uses the same lazy caching: the first read resolves IEnumerable&lt;ReasonCode&gt; from
        /// Options and stores it in _IEnumerableReasonCode.
        /// </summary>
        public JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.ReasonCodes.ReasonCode>> IEnumerableReasonCode
            => _IEnumerableReasonCode ??= (JsonTypeInfo<IEnumerable<InStoreBackend.Contracts.ReasonCodes.ReasonCode>>)Options.GetTypeInfo(typeof(IEnumerable<InStoreBackend.Contracts.ReasonCodes.ReasonCode>));
    }
}
