/*
 * Colors a letter against a drop zone for ten seconds. Init shows the ok or error sprite depending
 * on whether the zone accepts the letter's index, or normal if the index is negative. Update then
 * restores normal and removes the component, and destroying it clears Bonus.active_bonus.
 */
using UnityEngine;

public class ShowHints : MonoBehaviour
{
    public DropZone zone;
    public float start;

    public void Init(DropZone z)
    {
        zone = z;
        ChangeIndex();
        start = Time.time;
    }

    void OnDestroy()
    {
        Bonus.active_bonus = false;
    }

    void Update()
    {
        float elapsed = Time.time - start;
        if (elapsed > 10f)
        {
            Letter l = gameObject.Get<Letter>();
            l.SetImage(Letter.sprite_normal);
            Destroy(this);
        }
    }

    void ChangeIndex()
    {
        Letter l = gameObject.Get<Letter>();
        string s = l.index < 0 ? Letter.sprite_normal : ( zone.GoodIndex(l.index) ? Letter.sprite_ok : Letter.sprite_error );
        l.SetImage(s);
    }
}
