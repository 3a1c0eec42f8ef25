/*
 * Shows main-menu art for each calsatia whose game the save records as completed, and hides the
 * others. All images share one copied material, so Darken tints every image with a single call.
 * The entrance animation is driven through the Entrance and End animator triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuCalsatiaArt : PoolObject
{
    protected override void Initialize()
    {
        base.Initialize();
        // new Material copies the first image's material, so darkening affects only these images
        // and not the shared asset.
        _calsatiaMaterial = new Material(images[0].image.material);
        for (int i = 0; i < images.Length; ++i)
        {
            CalsatiaImage calsatiaImage = images[i];
            calsatiaImage.image.enabled = Managers.Save.CompletedGameWith(calsatiaImage.calsatia);
            calsatiaImage.image.material = _calsatiaMaterial;
        }

        _animator = GetComponent<Animator>();
    }

    public void AnimateEntrance()
    {
        _animator.SetTrigger("Entrance");
    }

    public void FinishEntrance()
    {
        _animator.SetTrigger("End");
    }

    public void Darken(float strength)
    {
        EnsureInitialized();
        // EnsureInitialized makes Darken usable before Initialize has run. A strength of 1 applies
        // a 0.75 black overlay, and 0.5 applies 0.375.
        _calsatiaMaterial.Colorize(ColorizeType.Overlay, Colors.Black, FullDarkenedColorStrength * strength);
    }

    [System.Serializable]
    public class CalsatiaImage
    {
        public CalsatiaType calsatia;
        public Image image;
    }

    public CalsatiaImage[] images;

    private Animator _animator;

    private Material _calsatiaMaterial;

    private const float FullDarkenedColorStrength = 0.75f;
}
