/*
 * Builds a "Profiler" page listing Unity's Profiler settings and memory figures, read each time
 * configText is got.
 */
using UnityEngine;
using System.Text;

public class ProfilerDataInspector : UnityDataInspector
{
	public override string title {
		get { return "Profiler"; }
	}

	public override string configText {
		get {
			var sb = new StringBuilder ();
			// The settings lines use Format2 with the raw value's ToString, so bools read True or
			// False and logFile shows its path string.
			sb.Append (string.Format(Format2, "enabled", Profiler.enabled));
			sb.Append (string.Format(Format2, "enableBinaryLog", Profiler.enableBinaryLog));
			sb.Append (string.Format(Format2, "logFile", Profiler.logFile));
			sb.Append (string.Format(Format2, "supported", Profiler.supported));
			// Memory figures use "#,0", which groups thousands with the current culture's
			// separator and drops decimals, so 1234567 shows as "1,234,567".
			sb.Append (string.Format(Format2, "GetMonoHeapSize ()", Profiler.GetMonoHeapSize().ToString("#,0")));
			sb.Append (string.Format(Format2, "GetMonoUsedSize ()", Profiler.GetMonoUsedSize().ToString("#,0")));
			sb.Append (string.Format(Format2, "GetTotalAllocatedMemory ()", Profiler.GetTotalAllocatedMemory().ToString("#,0")));
			sb.Append (string.Format(Format2, "GetTotalReservedMemory ()", Profiler.GetTotalReservedMemory().ToString("#,0")));
			sb.Append (string.Format(Format2, "GetTotalUnusedReservedMemory ()", Profiler.GetTotalUnusedReservedMemory().ToString("#,0")));
			sb.Append (string.Format(Format2, "usedHeapSize", Profiler.usedHeapSize.ToString("#,0")));

			return sb.ToString ();
		}
	}
}
