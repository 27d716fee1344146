// Stand-in for NGUI's UITexture: a widget showing a whole texture; the game only sizes it.
public class UITexture : UIWidget
{
}
