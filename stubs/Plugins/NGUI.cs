// Stand-in for the NGUI plug-in's widgets: they hold what the scripts set and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public Color color = Color.white;
}

public class UISprite : UIWidget
{
}

public class UILabel : UIWidget
{
	public string text;
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}
