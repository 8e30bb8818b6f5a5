/*
 * Builds a "SystemInfo" page listing Unity's SystemInfo hardware and capability values, one "name
 * = value" line each via Format2, in the fixed order below. The values are read on every get of
 * configText, so the page reflects the device it runs on.
 */
using UnityEngine;
using System.Text;

public class SystemInfoDataInspector : UnityDataInspector
{
	public override string title {
		get { return "SystemInfo"; }
	}

	public override string configText {
		get {
			var sb = new StringBuilder ();
			// The device block gives the model, name and device type.
			sb.Append (string.Format(Format2, "deviceModel", SystemInfo.deviceModel));
			sb.Append (string.Format(Format2, "deviceName", SystemInfo.deviceName));
			sb.Append (string.Format(Format2, "deviceType", SystemInfo.deviceType));
			// The graphics block gives the GPU's IDs, names, API type, version string, memory
			// size, threading and shader level. Ints here print in plain decimal with no grouping,
			// unlike the "#,0" figures on the Profiler page.
			sb.Append (string.Format(Format2, "graphicsDeviceID", SystemInfo.graphicsDeviceID));
			sb.Append (string.Format(Format2, "graphicsDeviceName", SystemInfo.graphicsDeviceName));
			sb.Append (string.Format(Format2, "graphicsDeviceType", SystemInfo.graphicsDeviceType));
			sb.Append (string.Format(Format2, "graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor));
			sb.Append (string.Format(Format2, "graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID));
			sb.Append (string.Format(Format2, "graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion));
			sb.Append (string.Format(Format2, "graphicsMemorySize", SystemInfo.graphicsMemorySize));
			sb.Append (string.Format(Format2, "graphicsMultiThreaded", SystemInfo.graphicsMultiThreaded));
			sb.Append (string.Format(Format2, "graphicsShaderLevel", SystemInfo.graphicsShaderLevel));
			sb.Append (string.Format(Format2, "maxTextureSize", SystemInfo.maxTextureSize));
			sb.Append (string.Format(Format2, "npotSupport", SystemInfo.npotSupport));
			sb.Append (string.Format(Format2, "operatingSystem", SystemInfo.operatingSystem));
			// Processor lines give the core count, the frequency and the processor type string.
			sb.Append (string.Format(Format2, "processorCount", SystemInfo.processorCount));
			sb.Append (string.Format(Format2, "processorFrequency", SystemInfo.processorFrequency));
			sb.Append (string.Format(Format2, "processorType", SystemInfo.processorType));
			// From here on most lines are capability flags that print True or False.
			// supportedRenderTargetCount is a count, and npotSupport above is an enum shown by
			// member name.
			sb.Append (string.Format(Format2, "supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount));
			sb.Append (string.Format(Format2, "supports3DTextures", SystemInfo.supports3DTextures));
			sb.Append (string.Format(Format2, "supportsAccelerometer", SystemInfo.supportsAccelerometer));
			sb.Append (string.Format(Format2, "supportsComputeShaders", SystemInfo.supportsComputeShaders));
			sb.Append (string.Format(Format2, "supportsGyroscope", SystemInfo.supportsGyroscope));
			sb.Append (string.Format(Format2, "supportsImageEffects", SystemInfo.supportsImageEffects));
			sb.Append (string.Format(Format2, "supportsInstancing", SystemInfo.supportsInstancing));
			sb.Append (string.Format(Format2, "supportsLocationService", SystemInfo.supportsLocationService));
			sb.Append (string.Format(Format2, "supportsRawShadowDepthSampling", SystemInfo.supportsRawShadowDepthSampling));
			sb.Append (string.Format(Format2, "supportsRenderTextures", SystemInfo.supportsRenderTextures));
			sb.Append (string.Format(Format2, "supportsRenderToCubemap", SystemInfo.supportsRenderToCubemap));
			sb.Append (string.Format(Format2, "supportsShadows", SystemInfo.supportsShadows));
			sb.Append (string.Format(Format2, "supportsSparseTextures", SystemInfo.supportsSparseTextures));
			sb.Append (string.Format(Format2, "supportsStencil", SystemInfo.supportsStencil));
			sb.Append (string.Format(Format2, "supportsVibration", SystemInfo.supportsVibration));
			// systemMemorySize closes the list; like graphicsMemorySize, it prints as a bare
			// integer with no unit attached.
			sb.Append (string.Format(Format2, "systemMemorySize", SystemInfo.systemMemorySize));

			return sb.ToString ();
		}
	}
}
