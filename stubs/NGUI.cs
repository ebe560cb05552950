// Stand-in for the NGUI widgets that the game's scripts set: components that hold their state.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}
