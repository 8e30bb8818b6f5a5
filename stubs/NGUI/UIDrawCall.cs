// Stand-in for NGUI's UIDrawCall: the panels' batches of geometry; here only the clipping kinds and a
// render queue, since nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

	public int renderQueue;
	public int finalRenderQueue { get { return renderQueue; } }
	public int sortingOrder;
	public UIPanel manager;
	public UIPanel panel;
}
