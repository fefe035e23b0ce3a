/*
 * Builds a 26 by 26 isometric diamond of road tiles from a prefab under mapRoad, in edit mode as
 * well as play, labelling each tile with its grid coordinates.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using static Spine.AnimationState;

using Spine.Unity.Modules;


[ExecuteInEditMode]
public class NewBehaviourScript : MonoBehaviour
{

    public Transform mapRoad;

    [SerializeField]
    private bool flag = true;

    /// <summary>
    /// Needs prefab children named txt_idx and txt_pos; the index label is set then hidden, while
    /// the position label shows "x-y".
    /// </summary>
    void SetRoadLabels(int i , GameObject tempRoad ,Vector2 pos)
    {
        tempRoad.SetActive(true);
        tempRoad.transform.Find("txt_idx").GetComponent<TextMesh>().text = (i+1)+"";
        tempRoad.transform.Find("txt_idx").gameObject.SetActive(false);

        tempRoad.transform.Find("txt_pos").GetComponent<TextMesh>().text = pos.x + "-" + pos.y;
        tempRoad.transform.Find("txt_pos").gameObject.SetActive(true);

    }
    void Update()
    {
        if(flag == true)
        {
            GameObject mapPrefab = Resources.Load<GameObject>("Prefabs/pfb_road");
            Vector3 _pos = Vector3.zero;
            for (int i = 0; i < 26; i++)
            {
                for (int j = 0; j < 26; j++)
                {
                    // Each i step shifts a tile by (+0.25, +0.125) and each j step by (-0.25,
                    // +0.125); i=0, j=0 lands at (0.25, -1.625).
                    _pos.x = (-j + i + 1) * (0.25f);
                    _pos.y = (j + i + 1) * (0.125f) - (0.5f * 3.5f);
                    // Depth follows y, so higher tiles sit further back, for example z 398.375 for
                    // the first tile.
                    Vector3 vPos = new Vector3(_pos.x, _pos.y, 400 + _pos.y);
                    GameObject road = GameObject.Instantiate(mapPrefab, vPos, new Quaternion());
                    road.transform.SetParent(mapRoad);
                    SetRoadLabels(0,road, new Vector2(i,j));
                }
            }
            // Cleared, and saved with the scene, so the 676 tiles spawn once rather than every
            // edit-mode Update or script reload.
            flag = false;
        }
    }
}
