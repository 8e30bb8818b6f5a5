using UnityEngine;

public partial class StageDataManager : MonoBehaviour
{
}
