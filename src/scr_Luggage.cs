/*
 * A single bag on the belt. Initialize sets whether it is clean and picks a random item sprite for
 * its first child image. Update shows that item under the x-ray sprite only while the bag is
 * scanned, and slides the bag toward targetPos while bMoveToTarget is set. Initialize must run
 * before the first Update, which uses the child image.
 */
using UnityEngine;
using UnityEngine.UI;

public class scr_Luggage : MonoBehaviour
{
    public bool bIsClean;
    public bool bIsBeingScanned;

    public Sprite[] DirtyItems;
    public Sprite[] CleanItems;
    public Sprite LuggageSprite;
    public Sprite XRayLuggageSprite;
    Image itemImage;

    public bool bMoveToTarget;
    public Transform targetPos;
    /// <summary>
    /// Units per second: at 60 fps a frame moves the bag about 40 units.
    /// </summary>
    int moveSpeed = 2400;

	public void Initialize(bool _bIsClean)
    {
        bIsClean = _bIsClean;
        itemImage = this.gameObject.transform.GetChild(0).GetComponent<Image>();

        if (bIsClean)
        {
            itemImage.sprite = CleanItems[Random.Range(0, CleanItems.Length)];
        }
        else
        {
            itemImage.sprite = DirtyItems[Random.Range(0, DirtyItems.Length)];
        }
    }

    private void Update()
    {
        this.GetComponent<Image>().sprite = (bIsBeingScanned ? XRayLuggageSprite : LuggageSprite);
        itemImage.gameObject.SetActive(bIsBeingScanned ? true : false);


        if (bMoveToTarget)
        {
            var step = moveSpeed * Time.deltaTime;
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos.position, step);
        }

        if(targetPos != null)
        {
            // MoveTowards lands exactly on the target, so this equality ends the move.
            if(this.transform.position == targetPos.position)
            {
                bMoveToTarget = false;
            }
        }
    }
}
