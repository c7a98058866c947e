// Stand-in for the NGUI sprite: holds the fill the game sets; draws nothing.
public class UISprite : UIWidget
{
	public float fillAmount = 1;
}
