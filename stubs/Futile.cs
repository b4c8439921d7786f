// Stand-in for Futile, the game's 2D sprite library: the atlas manager, sprites and label alignment.
using System;
using System.Collections.Generic;

public static class Futile
{
    public static FAtlasManager atlasManager = new FAtlasManager();
}

public class FAtlas
{
    public string name;
    public byte[] imageData;
}

public class FAtlasManager
{
    private readonly Dictionary<string, FAtlas> atlases = new Dictionary<string, FAtlas>();

    /// <summary>The loaded atlas of that name, or null when none is loaded.</summary>
    public FAtlas GetAtlasWithName(string name) => atlases.TryGetValue(name, out var atlas) ? atlas : null;

    internal void LoadImage(string name, byte[] imageData)
    {
        atlases[name] = new FAtlas { name = name, imageData = imageData };
    }
}

public class FSprite
{
    public FAtlas element;

    /// <summary>Shows the loaded atlas of that name; fails when none is loaded.</summary>
    public void SetElementByName(string elementName)
    {
        element = Futile.atlasManager.GetAtlasWithName(elementName)
            ?? throw new InvalidOperationException($"No atlas named {elementName} is loaded");
    }
}

public enum FLabelAlignment
{
    Center
}
