/*
 * Holds app-wide configuration as static properties, filled by LoadSettings from JSON parsed
 * either from the Config.xml resource or from raw bytes. The "Version" string is split into three
 * numbers, and the product, asset and platform numbers are derived from them.
 */
using System;
using UnityEngine;

public class AppSettings : ScriptableObject {
	public const string PrefsKey_IsHttpsFileIP = "IsHttpsFileIP";

	public AppSettings() {}

	public static string Version { get; private set; }
	public static ushort ProductVersion { get; private set; }
	public static string ProductBuildVersion { get; private set; }
	public static int ProductBuildVersionCode { get; private set; }
	public static int AssetBundleVersion { get; private set; }
	public static ushort AssetBuildVersion { get; private set; }
	public static byte AssetRevisionVersion { get; private set; }

	/// <summary>
	/// With Version "102.5.3": 102*100000 + 5*100 + 3 = 10200503.
	/// </summary>
	public static int AssetUpdateNumber {
		get { return AssetBundleVersion * 100000 + AssetBuildVersion * 100 + AssetRevisionVersion; }
	}

	/// <summary>
	/// Same example: 102*1000 + 5 = 102005.
	/// </summary>
	public static int ShortUpdateNumber {
		get { return AssetBundleVersion * 1000 + AssetBuildVersion; }
	}

	public static string StoreUrl { get; private set; }
	public static bool enableUserAccount { get; private set; }
	public static string OpeningVideoID { get; private set; }
	public static string FacebookShareUrl { get; private set; }
	public static bool IsHttpsFileIP { get; private set; }
	public static bool MailFlag { get; private set; }
	public static bool TestMoneyFlag { get; private set; }
	public static int Bit_Rate { get; private set; }
	public static bool RawWebCam { get; private set; }
	public static int camVideoWidth { get; private set; }
	public static int camVideoHeight { get; private set; }
	public static string adUnitId { get; private set; }
	public static string adUnitIdIOS { get; private set; }
	public static string adVideoId { get; private set; }
	public static string adVideoIdIOS { get; private set; }

	public static void LoadSettingsAtResources() {
		LitJson.JsonData data = TCommon.LoadJsonAtResources("Config.xml");
		LoadSettings(data);
	}

	public static void LoadSettings(byte[] bytes) {
		LitJson.JsonData data = TCommon.LoadJson(bytes);
		LoadSettings(data);
	}

	/// <summary>
	/// Properties are assigned one by one, so if a read throws midway, the earlier ones hold new
	/// values and the later ones keep their old ones; the error is only logged.
	/// </summary>
	public static void LoadSettings(LitJson.JsonData data) {
		if (data == null) {
			Debug.LogError("轉換資料失敗：null");
			return;
		}
		try {
			Version = (string)data["Version"];
			// Needs at least three dot-separated numbers; fewer parts, non-numbers, or a third
			// part above 255 throw into the outer catch.
			string[] parts = Version.Split(new char[] { '.' });
			ushort bundleVersion = ushort.Parse(parts[0]);
			ushort buildVersion = ushort.Parse(parts[1]);
			byte revisionVersion = byte.Parse(parts[2]);
			ProductVersion = 1;
			// Tracing "102.5.3": ProductBuildVersion becomes "1.2", ProductBuildVersionCode 29,
			// and Version is rewritten to "1.2.5" (102/100, 102%100, 5), dropping the revision.
			ProductBuildVersion = string.Format("{0}.{1}", ProductVersion, bundleVersion - 100);
			ProductBuildVersionCode = 27 + (bundleVersion - 100);
			Version = string.Format("{0}.{1}.{2}", bundleVersion / 100, bundleVersion % 100, buildVersion);
			AssetBundleVersion = bundleVersion;
			AssetBuildVersion = buildVersion;
			AssetRevisionVersion = revisionVersion;
			StoreUrl = (string)data["StoreUrl"];
			enableUserAccount = (int)data["enableUserAccount"] != 0;
			OpeningVideoID = (string)data["OpeningVideoID"];
			FacebookShareUrl = (string)data["FacebookShareUrl"];
			MailFlag = (int)data["MailFlag"] != 0;
			TestMoneyFlag = (int)data["TestMoneyFlag"] != 0;
			Bit_Rate = (int)data["BitRate"];
			// The webcam keys are optional: if any read fails, RawWebCam is false and loading goes
			// on; a width read before the failure stays set.
			try {
				RawWebCam = (int)data["RawWebCam"] != 0;
				camVideoWidth = (int)data["camVideoWidth"];
				camVideoHeight = (int)data["camVideoHeight"];
			} catch (Exception) {
				RawWebCam = false;
			}
			adUnitId = (string)data["adUnitId"];
			adUnitIdIOS = (string)data["adUnitIdIOS"];
			adVideoId = (string)data["adVideoId"];
			adVideoIdIOS = (string)data["adVideoIdIOS"];
		} catch (Exception e) {
			Debug.LogError("轉換資料失敗：" + e.Message);
		}
	}

	public static int ClientPlatformID {
		get {
			// Same example gives 200000000 + 102005 = 200102005, i.e. 200000000 plus
			// ShortUpdateNumber.
			int id = 200000000 + AssetBundleVersion * 1000 + AssetBuildVersion;
			return id;
		}
	}
}
