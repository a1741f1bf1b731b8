/// <summary>
/// Icon load callbacks taking a UIAtlas; the second form also passes a target UISprite.
/// </summary>
public delegate void IconLoadDelegate(UIAtlas _atlas);

public delegate void IconLoadDelegateToSprite(UIAtlas _atlas, UISprite _spIcon);
