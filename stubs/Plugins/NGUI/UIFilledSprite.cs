// Stands in for NGUI's UIFilledSprite: a sprite drawn up to its fill amount.
public class UIFilledSprite : UISprite
{
}
