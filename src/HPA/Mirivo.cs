/*
 * Declares the analytics record schema that HpaHelper registers and DataClassBuilder fills. Each
 * attribute gives the field's number, stored name and column type.
 */
using System;
using HP.Analytics.DataClass;

namespace MIRIVO.Cross.CommonLib.HPA
{
    [DataClassInfo (Name = "MIRIVO", Id = "10.65", Version = "1.10")]
    public class Mirivo : BaseDataClass
    {   
        /// <summary>
        /// The four identifying fields are non-nullable, and every BuildData overload sets all
        /// four.
        /// </summary>
        [DataClassFieldInfo("1", Name ="EventID", Type = "varchar(64)", Nullable = false)] 
        public String EventID { get; set; }

        [DataClassFieldInfo("2", Name ="EventCategory", Type = "varchar(64)", Nullable = false)] 
        public String EventCategory { get; set; }

        [DataClassFieldInfo("3", Name ="EventType", Type = "varchar(64)", Nullable = false)] 
        public String EventType { get; set; }

        [DataClassFieldInfo("4", Name ="EventName", Type = "varchar(128)", Nullable = false)] 
        public String EventName { get; set; }

        /// <summary>
        /// The six parameter fields are nullable varchar(64), so builders may leave unused slots
        /// null.
        /// </summary>
        [DataClassFieldInfo("5", Name ="EventPar1", Type = "varchar(64)", Nullable = true)] 
        public String EventPar1 { get; set; }

        [DataClassFieldInfo("6", Name ="EventPar2", Type = "varchar(64)", Nullable = true)] 
        public String EventPar2 { get; set; }

        [DataClassFieldInfo("7", Name ="EventPar3", Type = "varchar(64)", Nullable = true)] 
        public String EventPar3 { get; set; }

        [DataClassFieldInfo("8", Name ="EventPar4", Type = "varchar(64)", Nullable = true)] 
        public String EventPar4 { get; set; }

        [DataClassFieldInfo("9", Name ="EventPar5", Type = "varchar(64)", Nullable = true)] 
        public String EventPar5 { get; set; }

        [DataClassFieldInfo("10", Name ="EventPar6", Type = "varchar(64)", Nullable = true)]
        public String EventPar6 { get; set; }
    }
}
