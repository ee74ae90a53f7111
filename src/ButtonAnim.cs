/*
 * Every LateUpdate this cycles three sprite lists at 10 frames per second. It writes the current
 * frame of each list into the sibling ButtonUpgrader's unselected, mouse-over and selected
 * sprites. The lists run on independent cycles, each wrapped by its own length.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonAnim : MonoBehaviour
{

    public List<Sprite> unselected;
    public List<Sprite> mouseOver;
    public List<Sprite> mouseDown;

    Game.AI.Upgrades.ButtonUpgrader button;

    const float framesPerSecond = 10f;

    void Start()
    {
        button = GetComponent<Game.AI.Upgrades.ButtonUpgrader>();
    }

    void LateUpdate()
    {
        // Frame index is time times 10, wrapped by the list length. For example, at Time.time 2.35
        // with 4 sprites, 23.5 % 4 = 3.5, which truncates to 3. Each list needs at least one
        // sprite.
        int frame1 = (int)((Time.time * framesPerSecond) % (unselected.Count));
        int frame2 = (int)((Time.time * framesPerSecond) % (mouseOver.Count));
        int frame3 = (int)((Time.time * framesPerSecond) % (mouseDown.Count));
        button.unselected = unselected[frame1];
        button.mouseOver = mouseOver[frame2];
        button.selected = mouseDown[frame3];
    }
}
