/*
 * Holds Android build settings read with Newtonsoft.Json from the Unity TextAsset resource
 * "AndroidBuildConfig" and cached in a static field the first time Current is read. Its helpers
 * turn the integer flags and strings into a build title, a web API URL, a semicolon-separated list
 * of scripting define symbols and a file-name suffix.
 */
using System.Collections.Generic;

[System.Serializable]
public class AndroidBuildConfig
{
	/// <summary>
	/// Null until Current is first read; every later read returns this same instance.
	/// </summary>
	private static AndroidBuildConfig current;

	/// <summary>
	/// The build's settings, read once from Resources/AndroidBuildConfig.json.
	/// </summary>
	public static AndroidBuildConfig Current
	{
		get
		{
			if (current == null)
			{
				current = Newtonsoft.Json.JsonConvert.DeserializeObject<AndroidBuildConfig>(UnityEngine.Resources.Load<UnityEngine.TextAsset>("AndroidBuildConfig").text);
			}
			return current;
		}
	}

	public int ID;
	public string shorterForm;
	public string configFiles;
	public bool open;
	public bool showCopyFile;
	public bool showDeleteReporter;
	public bool showAddCallSDK;
	public string urlPrefix;
	public string webapiPrefix;
	public int channelID;
	public string applicationIdentifier;
	public string loginGroup;
	public string macroServer = string.Empty;
	public string companyName;
	public string productName;

	public int buildType;
	public string changeProductName;
	public List<string> splashLogos;
	public string icon;
	public string loginBtnLabel;
	public int wxLogin;
	public int debugMode;
	public int protoLog;
	public int showReporter;// 是否显示调试信息，1：显示，0：不显示
	public int useAssetbundle;

	public string GetBuildTitle()
	{
		// Only buildType 0 gives the first title; any other value gives "_Export".
		return buildType == 0 ? "打包" : "_Export";
	}

	// 获取 URL 前缀地址
	public string GetUrl()
	{
		// The two prefixes are joined with no separator, and only a trailing slash is added.
		return urlPrefix + webapiPrefix + "/";
	}
	public string ScriptingDefineSymbols()
	{
		string str = string.Empty;
		// Only the value 1 turns a flag on, but showReporter works the other way: 0 adds
		// HIDE_REPORTER. For example, debugMode 1 and showReporter 0 give
		// "DEBUG_MODE;HIDE_REPORTER;".
		if (1 == debugMode)
		{
			str += "DEBUG_MODE;";
		}
		if (1 == protoLog)
		{
			str += "PROTO_LOG;";
		}
		if (0 == showReporter)
		{
			str += "HIDE_REPORTER;";
		}
		if (1 == useAssetbundle)
		{
			str += "USE_ASSETBUNDLE;";
		}
		if (macroServer != string.Empty)
		{
			str = str + macroServer + ";";
		}
		return str;
	}

	public string afterShorterForm()
	{
		// For example, ID 12 with useAssetbundle 1 gives "_ID12_ab".
		string str = "_ID" + this.ID;
		if (1 == useAssetbundle)
		{
			str += "_ab";
		}
		return str;
	}
}
