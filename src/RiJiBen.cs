/*
 * OnClose hides this object's GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class RiJiBen : MonoBehaviour
{
    public void OnClose()
    {
        transform.gameObject.SetActive(false);
    }
}
