/*
 * Gives an inspector a fixed title and the dumped text of heroKizunaAwakeSectionData, fetched on
 * each read.
 */
using UnityEngine;

public class HeroKizunaAwakeSectionDataInspector : NikuDataInspector
{
		public override string title {
				get { return "HeroKizunaAwakeSectionData"; }
		}

		public override string configText {
				get { return SectionDataManager.instance.heroKizunaAwakeSectionData.GetDumpedText(); }
		}
}
