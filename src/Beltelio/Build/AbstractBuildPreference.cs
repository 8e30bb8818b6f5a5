/*
 * Base for IBuildPreference implementations that holds build settings in private fields behind
 * properties: bundle version and signature, API compatibility level, a scene skip count, an
 * Android version code, keystore and key-alias names and passwords, expansion-file flags, and iOS
 * target and SDK versions. Subclasses fill most values through protected setters. skipScenesCount,
 * androidBundleVersionCode and androidUseAPKExpansionFiles have public setters, so any caller
 * holding the object can change those three.
 */
using UnityEditor;

namespace Beltelio.Build
{
	public abstract class AbstractBuildPreference : IBuildPreference
	{
		private string _bundleVersion;
		private string _buildSignature;
		/// <summary>
		/// Backs apiCompatibilityLevel despite the differing spelling.
		/// </summary>
		private ApiCompatibilityLevel _apiCompativilityLevel;
		private int _skipScenesCount;
		private string _androidBundleVersionCode;
		private string _androidKeystoreName;
		private string _androidKeystorePass;
		/// <summary>
		/// Backs androidKeyaliasName; the field and property are spelled differently.
		/// </summary>
		private string _androidKayaliasName;
		private string _androidKeyaliasPass;
		private bool _androidUseAPKExpansionFiles;
		private bool _androidUseObbCheckScene;
		private iOSTargetOSVersion _iOSTargetOSVersion;
		private iOSSdkVersion _iOSSdkVersion;

		public string bundleVersion {
			get { return _bundleVersion; }
			protected set { _bundleVersion = value; }
		}

		public string buildSignature {
			get { return _buildSignature; }
			protected set { _buildSignature = value; }
		}

		public ApiCompatibilityLevel apiCompatibilityLevel {
			get { return _apiCompativilityLevel; }
			protected set { _apiCompativilityLevel = value; }
		}

		/// <summary>
		/// Public setter, unlike most properties here, so code outside the class hierarchy may
		/// change it.
		/// </summary>
		public int skipScenesCount {
			get { return _skipScenesCount; }
			set { _skipScenesCount = value; }
		}

		public string androidBundleVersionCode {
			get { return _androidBundleVersionCode; }
			set { _androidBundleVersionCode = value; }
		}

		public string androidKeystoreName {
			get { return _androidKeystoreName; }
			protected set { _androidKeystoreName = value; }
		}

		public string androidKeystorePass {
			get { return _androidKeystorePass; }
			protected set { _androidKeystorePass = value; }
		}

		public string androidKeyaliasName {
			get { return _androidKayaliasName; }
			protected set { _androidKayaliasName = value; }
		}

		public string androidKeyaliasPass {
			get { return _androidKeyaliasPass; }
			protected set { _androidKeyaliasPass = value; }
		}

		public bool androidUseAPKExpansionFiles {
			get { return _androidUseAPKExpansionFiles; }
			set { _androidUseAPKExpansionFiles = value; }
		}

		public bool androidUseObbCheckScene {
			get { return _androidUseObbCheckScene; }
			protected set { _androidUseObbCheckScene = value; }
		}

		public iOSTargetOSVersion iOSTargetOSVersion {
			get { return _iOSTargetOSVersion; }
			protected set { _iOSTargetOSVersion = value; }
		}

		public iOSSdkVersion iOSSdkVersion {
			get { return _iOSSdkVersion; }
			protected set { _iOSSdkVersion = value; }
		}
	}
}
