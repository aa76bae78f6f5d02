/*
 * Keeps the persisted highlight map and decides which single feature, if any, may be promoted. The
 * static constructor loads a cached record, and the status getter and setter reload it from
 * storage before each use. The sequence is read from whatever record was last cached.
 * ShouldTheFeatureBePromoted calls GetHighlightStatus first, which refreshes that cache before the
 * sequence is walked.
 */
using FeatureName = MIRIVO.Cross.CommonLib.FeatureName;

namespace MIRIVO.Cross.CommonLib.AppData.HighlightRecord
{
    public static class HighlightRecordHelper
    {
        private const string _key = "HighlightRecord\\StorageInfo";
        private static HighLightRecord _record;

        static HighlightRecordHelper()
        {
            _record = GetStorageInfo();
        }

        /// <summary>
        /// Falls back to a freshly built record, with every listed feature unhighlighted, when
        /// nothing is stored or the read throws.
        /// </summary>
        private static HighLightRecord GetStorageInfo()
        {
            try
            {
                AppStorageObjectHelper<HighLightRecord> helper = new AppStorageObjectHelper<HighLightRecord>();

                var ret = helper.ReadObj(_key);

                if (null == ret)
                {
                    return new HighLightRecord();
                }

                return ret;
            }
            catch
            {
                return new HighLightRecord();
            }
        }

        private static void SetStorageInfo(HighLightRecord data)
        {
            try
            {
                AppStorageObjectHelper<HighLightRecord> helper = new AppStorageObjectHelper<HighLightRecord>();

                helper.WriteObj(_key, data);
            }
            catch (System.Exception)
            {
                System.Diagnostics.Debug.WriteLine("HighlightRecordHelper Oops Can't SetStorageInfo");
            }
        }

        /// <summary>
        /// Returns null for a feature absent from the record, so callers can tell an unknown
        /// feature from one that is not highlighted.
        /// </summary>
        public static bool? GetHighlightStatus(FeatureName fn)
        {
            _record = GetStorageInfo();

            if (_record.HighlightedRecorded.ContainsKey(fn))
            {
                return _record.HighlightedRecorded[fn];
            }

            return null;
        }

        /// <summary>
        /// Returns false and writes nothing for an unknown feature. A known feature returns true
        /// even if the write itself failed, since that failure is only logged.
        /// </summary>
        public static bool SetHighlightStatus(FeatureName fn, bool status)
        {
            _record = GetStorageInfo();

            if (_record.HighlightedRecorded.ContainsKey(fn))
            {
                _record.HighlightedRecorded[fn] = status;
                SetStorageInfo(_record);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The order is the dictionary's key enumeration order, taken from the cached record
        /// without reloading it.
        /// </summary>
        public static FeatureName[] GetHighlightSequence()
        {
            var keys = _record.HighlightedRecorded.Keys;
            FeatureName[] result = new FeatureName[keys.Count];
            keys.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Promotes fn only if it has not been highlighted and no earlier supported feature that is
        /// not yet highlighted comes before it in the sequence, so at most one feature is promoted
        /// at a time.
        /// </summary>
        public static bool ShouldTheFeatureBePromoted(FeatureName fn)
        {
            try
            {
                if (GetHighlightStatus(fn) != false)
                {
                    return false;
                }

                // Example: sequence A, B, C, with A highlighted and B unhighlighted and supported.
                // For fn C the loop stops at B and returns false; for fn B it passes A and returns
                // true. Unsupported features are passed over.
                foreach (var tfn in GetHighlightSequence())
                {
                    if (tfn != fn && !_record.HighlightedRecorded[tfn] && Device.GetDeviceFeatureHelper.IsFeatureSupport(tfn))
                    {
                        return false;
                    }
                    else if (tfn == fn)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
