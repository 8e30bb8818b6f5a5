/*
 * The constructor sets build values: version strings, the .NET API compatibility level, Android
 * keystore and signing alias, expansion-file flags, and the iOS target and SDK.
 */
using UnityEngine;
using Beltelio.Build;

public class BuildPreference : AbstractBuildPreference, ISuitePreference, CommonPreference, NikuAppPreference, URLSchemePreference
{
    public BuildPreference ()
    {
        bundleVersion = "4.5.02" ;

        androidBundleVersionCode = "4050002" ;

        apiCompatibilityLevel = ApiCompatibilityLevel.NET_2_0_Subset ;

        androidKeystoreName = "AutoBuild/keystore/muscleshot.keystore";
        androidKeystorePass = "KEYSTORE_PASSWORD";
        androidKeyaliasName = "muscleshot";
        androidKeyaliasPass = "KEYALIAS_PASSWORD";
        // Both expansion-file options are off, so these settings turn on no OBB handling.
        androidUseAPKExpansionFiles = false ;
        androidUseObbCheckScene = false ;

        iOSTargetOSVersion = iOSTargetOSVersion.iOS_7_0 ;
        iOSSdkVersion = iOSSdkVersion.DeviceSDK ;
    }
}
