// Stand-in for the analytics SDK's result, emitter, consent and data class types (HP.Analytics.*).
using System;

namespace HP.Analytics.Client
{
    public enum AnalyticsResult
    {
        Ok,
        ConsentNotFound,
        ConsentNotGiven,
        InvalidDataClass,
        DataClassNotRegistered,
        RequiredFieldMissing,
        FieldTooLong
    }
}

namespace HP.Analytics.Emitters
{
    public enum DataEmitterType
    {
        /// <summary>
        /// Events are written to analytics.jsonl in the host folder.
        /// </summary>
        Local
    }
}

namespace HP.Analytics.Consent
{
    /// <summary>
    /// The user's recorded consent, from host.json's "consent":
    /// { "processData": bool, "marketing"|"support"|"productEnhancement": "NotSpecified"|"Granted"|"Denied" }.
    /// </summary>
    public class ConsentObject
    {
        public bool ProcessData { get; set; }

        public ProcessingPermissions ProcessingPermissions { get; set; } = new ProcessingPermissions();
    }

    public class ProcessingPermissions
    {
        public enum ProcessingPermissionValue
        {
            NotSpecified,
            Granted,
            Denied
        }

        public ProcessingPermissionValue Marketing { get; set; }

        public ProcessingPermissionValue Support { get; set; }

        public ProcessingPermissionValue ProductEnhancement { get; set; }
    }
}

namespace HP.Analytics.DataClass
{
    public abstract class BaseDataClass
    {
        public DateTime DateTime { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DataClassInfoAttribute : Attribute
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// A field of the schema: Type "varchar(n)" limits the text to n characters; a field that is
    /// not Nullable is required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataClassFieldInfoAttribute : Attribute
    {
        public DataClassFieldInfoAttribute(string order)
        {
            Order = order;
        }

        public string Order { get; }

        public string Name { get; set; }

        public string Type { get; set; }

        public bool Nullable { get; set; }
    }
}
