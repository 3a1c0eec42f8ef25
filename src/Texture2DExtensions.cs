/*
 * Composites sprites onto a Texture2D pixel by pixel, with optional horizontal mirroring. It can
 * also save a texture as a PNG file or copy it into a new texture. The SpriteRenderer overload
 * works out the effective flip and hands off to the Sprite overload, which reads each pixel from
 * the sprite's atlas texture and blends it through BlendPixel. Neither blend method calls Apply,
 * so the changes stay on the CPU side until a caller applies them.
 */
using System.IO;
using UnityEngine;

public static class Texture2DExtensions
{
    public static void BlendSprite(this Texture2D texture, SpriteRenderer spriteRenderer, Vector2i offset)
    {
        // "<" binds tighter than "^", so a flipX renderer with negative x scale ends up unflipped.
        bool flipX = spriteRenderer.flipX ^ spriteRenderer.transform.localScale.x < 0;
        texture.BlendSprite(spriteRenderer.sprite, offset, flipX);
    }

    public static void BlendSprite(this Texture2D texture, Sprite sprite, Vector2i offset, bool flipX)
    {
        Texture2D spriteTexture = sprite.texture;
        // Centres the sprite in the target before the caller's offset applies; the int cast
        // truncates, so a 15-pixel sprite in 64 pixels starts at 24.
        offset.x += (int) ((texture.width - sprite.rect.width)/2);
        offset.y += (int) ((texture.height - sprite.rect.height)/2);
        Vector2i spriteMin = (Vector2i) sprite.rect.min;
        Vector2i spriteMax = (Vector2i) sprite.rect.max;
        // Subtracting the sprite's atlas origin maps atlas coordinates to target coordinates. For
        // example, a 16×16 sprite at atlas x 32 in a 64×64 target gives offset −8, so atlas column
        // 32 lands at 24.
        offset -= spriteMin;
        for(int i = spriteMin.x; i < spriteMax.x; i++)
        {
            for(int j = spriteMin.y;j < spriteMax.y; j++)
            {
                // When flipped, column i reads the mirrored column, so the first column reads
                // spriteMax.x − 1.
                Color color = spriteTexture.GetPixel(flipX ? spriteMin.x + spriteMax.x - 1 - i : i, j);
                texture.BlendPixel(i + offset.x, j + offset.y, color);
            }
        }
    }

    public static void BlendPixel(this Texture2D texture, int x, int y, Color color)
    {
        Color baseColor = texture.GetPixel(x, y);
        Color blendedColor = baseColor.Blend(color);
        texture.SetPixel(x, y, blendedColor);
    }

    public static void WriteToPng(this Texture2D texture, string path)
    {
        byte[] newTextureData = texture.EncodeToPNG();
        File.WriteAllBytes(path, newTextureData);
    }

    public static Texture2D Clone(this Texture2D texture)
    {
        // The copy uses the default format of the Texture2D constructor rather than the source's
        // format, and Apply uploads it before it is returned.
        Texture2D newTexture = new Texture2D(texture.width, texture.height);
        newTexture.SetPixels(texture.GetPixels());
        newTexture.Apply();
        return newTexture;
    }
}
