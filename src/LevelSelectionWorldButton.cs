/*
 * Acts as a world icon on the map that mirrors its page's lock state. Start asks the page to call
 * Lock or Unlock. Hovering plays the world animation and shows the selection box only while
 * unlocked, and a release opens the page, which checks the lock itself.
 */
using UnityEngine;

public class LevelSelectionWorldButton : Button
{
    public GameObject worldLock, worldUnlock;
    public LoopedAnimation worldAnim;
    public LoopedAnimation selectionBox;
    public Sprite idleSprite, lockedSprite;
    public LevelSelectionPage page;
    bool unlocked;

    public void Start()
    {
        page.SetWorldButton(this);
        // Applies only if the sprite is still null after the page's call.
        if(worldAnim.spriteRend.sprite == null)
        {
            worldAnim.spriteRend.sprite = lockedSprite;
        }
    }

    public void Lock()
    {
        worldUnlock.SetActive(false);
        worldLock.SetActive(true);
        worldAnim.enabled = false;
        worldAnim.spriteRend.sprite = lockedSprite;
        unlocked = false;
        selectionBox.gameObject.SetActive(false);
    }

    public void Unlock()
    {
        worldUnlock.SetActive(true);
        worldLock.SetActive(false);
        worldAnim.spriteRend.sprite = idleSprite;
        // The animation stays off until the icon is hovered.
        worldAnim.enabled = false;
        selectionBox.gameObject.SetActive(false);
        unlocked = true;
    }

    public override void OnRelease()
    {
        page.OpenLevelPage();
    }

    /// <summary>
    /// Left empty so that base sprite changes cannot replace the lock and idle sprites.
    /// </summary>
    public override void SetSprite(Sprite sprite) { }

    public override void MouseOver(bool mousingOver)
    {
        base.MouseOver(mousingOver);
        if (unlocked)
        {
            worldAnim.enabled = mousingOver;
            selectionBox.gameObject.SetActive(mousingOver);
            // On leaving, the idle sprite replaces whatever frame the animation stopped on.
            if (!mousingOver)
                worldAnim.spriteRend.sprite = idleSprite;
        }
    }

    public void Select()
    {

    }
}
