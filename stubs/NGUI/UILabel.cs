// Stand-in for the NGUI text label: holds the text the game sets; draws nothing.
public class UILabel : UIWidget
{
	public string text;
}
