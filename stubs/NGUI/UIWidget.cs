// Stand-in for the NGUI widget kit's base widget: holds the alpha the game sets; draws nothing.
public class UIWidget : UnityEngine.MonoBehaviour
{
	public float alpha = 1;
}
