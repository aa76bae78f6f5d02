/*
 * Reads and writes single string and bool values in the Windows local application settings by key,
 * catching every store failure: reads then give null, WriteSetting gives false and
 * WriteBoolSetting logs the exception.
 */
using System;
using MIRIVO.Cross.Logging;
namespace MIRIVO.Cross.CommonLib.AppData
{
	public static class AppDataHelper
	{
		public static string ReadSetting(string key)
		{
			try
			{
				var data = Windows.Storage.ApplicationData.Current.LocalSettings.Values[key];
				return data != null ? data.ToString() : null;
			}
			catch
			{
				return null;
			}
		}

		public static bool WriteSetting(string key, string value)
		{
			try
			{
				Windows.Storage.ApplicationData.Current.LocalSettings.Values[key] = value;
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool? ReadBoolSetting(string key)
		{
			try
			{
				// The as-cast yields null both for a missing key and for a value of another type,
				// such as a string written by WriteSetting.
				return Windows.Storage.ApplicationData.Current.LocalSettings.Values[key] as bool?;
			}
			catch
			{
				return null;
			}
		}

		public static void WriteBoolSetting(string key, bool? value)
		{
			try
			{
				Windows.Storage.ApplicationData.Current.LocalSettings.Values[key] = value;
			}
			catch (Exception ex)
			{
				LoggingHelper.Log($"{ ex }", LoggingLevel.Error);
			}
		}
	}
}
