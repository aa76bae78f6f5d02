/*
 * Turns event enums and parameters into a Mirivo analytics record ready for
 * HpaHelper.CollectEvent. Every overload sets DateTime to local time and EventID to a new GUID
 * string, and stores category, type and name as their enum member names. The overloads differ only
 * in how the six parameter slots are filled. Enum values go through EventParmsToStringMap first,
 * strings are copied as given, and an array is spread over the slots in order with the unused tail
 * padded. GetParmeterAsString exposes the same enum-to-string rule to callers that build the
 * strings themselves.
 */
using System.Collections.Generic;

namespace MIRIVO.Cross.CommonLib.HPA
{
    /// <summary>
    /// Builds Mirivo analytics events, stamping local time and a fresh GUID event id on each.
    /// </summary>
    public static class DataClassBuilder
    {
        /// <summary>
        /// Members listed here are recorded as short numeric codes instead of their names, so
        /// ToastMessageId_TabletMode is stored as "4". Any other HpaEventParms value falls back to
        /// its ToString() name.
        /// </summary>
        internal static readonly Dictionary<HpaEventParms, string> EventParmsToStringMap =
            new Dictionary<HpaEventParms, string>()
            {
                {HpaEventParms.ToastMessageId_01, "1"},
                {HpaEventParms.ToastMessageId_02, "2"},
                {HpaEventParms.ToastMessageId_NetworkStatusChanged, "3"},
                {HpaEventParms.ToastMessageId_TabletMode, "4"},
                {HpaEventParms.ToastMessageId_promote_NetworkBooster, "5"},
                {HpaEventParms.ToastMessageId_promote_glamcam, "6"},
                {HpaEventParms.ToastMessageId_take_a_break, "7"},
                {HpaEventParms.ToastMessageId_too_close_to_screen, "8"}
            };

        /// <summary>
        /// A parameter left at its NullData default leaves the matching EventParN null rather than
        /// writing anything. Passing only parm1 and parm3 leaves EventPar2 null. Any other value is
        /// mapped, so ToastMessageId_02 becomes "2" and an unmapped member becomes its name.
        /// </summary>
        public static Mirivo BuildData(
            HpaEventCategoryFieldOptions category,
            HpaEventTypeFieldOptions type,
            HpaEventNameFieldOptions name,
            HpaEventParms parm1 = HpaEventParms.NullData,
            HpaEventParms parm2 = HpaEventParms.NullData,
            HpaEventParms parm3 = HpaEventParms.NullData,
            HpaEventParms parm4 = HpaEventParms.NullData,
            HpaEventParms parm5 = HpaEventParms.NullData,
            HpaEventParms parm6 = HpaEventParms.NullData
        )
        {
            Mirivo t = new Mirivo();
            t.DateTime = System.DateTime.Now;
            t.EventID = System.Guid.NewGuid().ToString();
            t.EventCategory = category.ToString();
            t.EventType = type.ToString();
            t.EventName = name.ToString();
            if (parm1 != HpaEventParms.NullData)
            {
                t.EventPar1 = EventParmsToStringMap.ContainsKey(parm1) ? EventParmsToStringMap[parm1] : parm1.ToString();
            }

            if (parm2 != HpaEventParms.NullData)
            {
                t.EventPar2 = EventParmsToStringMap.ContainsKey(parm2) ? EventParmsToStringMap[parm2] : parm2.ToString();
            }

            if (parm3 != HpaEventParms.NullData)
            {
                t.EventPar3 = EventParmsToStringMap.ContainsKey(parm3) ? EventParmsToStringMap[parm3] : parm3.ToString();
            }

            if (parm4 != HpaEventParms.NullData)
            {
                t.EventPar4 = EventParmsToStringMap.ContainsKey(parm4) ? EventParmsToStringMap[parm4] : parm4.ToString();
            }

            if (parm5 != HpaEventParms.NullData)
            {
                t.EventPar5 = EventParmsToStringMap.ContainsKey(parm5) ? EventParmsToStringMap[parm5] : parm5.ToString();
            }

            if (parm6 != HpaEventParms.NullData)
            {
                t.EventPar6 = EventParmsToStringMap.ContainsKey(parm6) ? EventParmsToStringMap[parm6] : parm6.ToString();
            }

            return t;
        }

        /// <summary>
        /// Strings are copied unchanged, with no mapping and no length check against the
        /// varchar(64) columns. Only null skips a slot, so an empty string is stored as an empty
        /// value.
        /// </summary>
        public static Mirivo BuildData(
            HpaEventCategoryFieldOptions category,
            HpaEventTypeFieldOptions type,
            HpaEventNameFieldOptions name,
            string parm1 = null,
            string parm2 = null,
            string parm3 = null,
            string parm4 = null,
            string parm5 = null,
            string parm6 = null
        )
        {
            Mirivo t = new Mirivo();
            t.DateTime = System.DateTime.Now;
            t.EventID = System.Guid.NewGuid().ToString();
            t.EventCategory = category.ToString();
            t.EventType = type.ToString();
            t.EventName = name.ToString();
            if (parm1 != null)
            {
                t.EventPar1 = parm1;
            }

            if (parm2 != null)
            {
                t.EventPar2 = parm2;
            }

            if (parm3 != null)
            {
                t.EventPar3 = parm3;
            }

            if (parm4 != null)
            {
                t.EventPar4 = parm4;
            }

            if (parm5 != null)
            {
                t.EventPar5 = parm5;
            }

            if (parm6 != null)
            {
                t.EventPar6 = parm6;
            }

            return t;
        }

        /// <summary>
        /// Fills EventPar1 to EventPar6 by position through reflection on the property names. A
        /// null entry leaves its slot null but still uses up a position. Every slot past the end of
        /// the array gets the text "NullData". For example, parms = {"a", null} gives EventPar1
        /// "a", EventPar2 null, and EventPar3 to EventPar6 "NullData". The array can hold at most
        /// six entries, because parmNames is indexed by position.
        /// </summary>
        public static Mirivo BuildData(
            HpaEventCategoryFieldOptions category,
            HpaEventTypeFieldOptions type,
            HpaEventNameFieldOptions name,
            string[] parms
        )
        {
            Mirivo t = new Mirivo();
            t.DateTime = System.DateTime.Now;
            t.EventID = System.Guid.NewGuid().ToString();
            t.EventCategory = category.ToString();
            t.EventType = type.ToString();
            t.EventName = name.ToString();
            var parmNames = new List<string>()
            {
                nameof(Mirivo.EventPar1), nameof(Mirivo.EventPar2), nameof(Mirivo.EventPar3),
                nameof(Mirivo.EventPar4), nameof(Mirivo.EventPar5), nameof(Mirivo.EventPar6)
            };
            var i = 0;
            var mirivoType = t.GetType();
            foreach (var parm in parms)
            {
                if (parm != null) mirivoType.GetProperty(parmNames[i]).SetValue(t, parm);

                ++i;
            }

            var nullData = HpaEventParms.NullData.ToString();
            for (int j = i; j < parmNames.Count; ++j)
            {
                mirivoType.GetProperty(parmNames[j]).SetValue(t, nullData);
            }
            

            return t;
        }

        /// <summary>
        /// Uses the same lookup as the enum overload of BuildData: the short code for a mapped
        /// member, otherwise the member name. Any exception yields string.Empty.
        /// </summary>
        public static string GetParmeterAsString(HpaEventParms parm)
        {
            try
            {
                return EventParmsToStringMap.ContainsKey(parm) ? EventParmsToStringMap[parm] : parm.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
