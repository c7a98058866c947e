// Stand-in for the NGUI panel: holds the alpha the game fades; draws nothing.
public class UIPanel : UnityEngine.MonoBehaviour
{
	public float alpha = 1;
}
