/*
 * Abstract holder for build settings: package name, bundle and asset versions, Android signing and
 * package data, and iOS version targets. Setters are protected, so only a subclass can assign the
 * values.
 */
namespace Beltelio {
	public abstract class BuildSetting {
		public string packageName { get; protected set; }

		public string bundleVersion { get; protected set; }

		public int assetVersion { get; protected set; }

		//  Android
		public string androidReleasePackageName { get; protected set; }

		public string androidDevelopmentPackageName { get; protected set; }

		public string androidKeystoreName { get; protected set; }

		public string androidKeystorePass { get; protected set; }

		public string androidKeyaliasName { get; protected set; }

		public string androidKeyaliasPass { get; protected set; }

		/// <summary>
		/// Define symbols are stored per platform as arrays, separate from the iOS set.
		/// </summary>
		public string[] androidScriptingDefineSymbols { get; protected set; }

		//  iOS
		public string iosReleasePackageName { get; protected set; }

		public string iosDevelopmentPackageName { get; protected set; }

		public string iosTargetOSVersion { get; protected set; }

		public string iosSdkVersion { get; protected set; }

		public string[] iosScriptingDefineSymbols { get; protected set; }
	}
}
