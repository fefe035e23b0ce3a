/*
 * Loads the board layout from the GridsConfig JSON array into the shared id-keyed dictionary,
 * which Data exposes directly rather than as a copy.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using QFramework;

    public class GridsModel : BaseModel<GridData>,ISingleton
{
    public static GridsModel Instance
    {
        get
        {
            return QSingleton<GridsModel>.Instance;
        }
    }

    public Dictionary<int, GridData> Data => _Data;
    private bool isFirstLoad = true;

        public override void LoadData()
        {
            // isFirstLoad makes loading happen once, so a second call cannot add duplicate keys.
            if (isFirstLoad)
            {
                TextAsset asset = UnityEngine.Resources.Load<TextAsset>("Config/GridsConfig");
                JsonData json = LitJson.JsonMapper.ToObject(asset.text);
                for (int i = 0; i < json.Count; i++)
                {
                    GridData data = new GridData();
                    data.Id = (int)json[i]["Id"];
                    // Writes through the public pos field because Pos returns a copy of the
                    // Vector2Int struct, and assigning to a member of that copy is not allowed.
                    data.pos.x = (int)json[i]["Pos"][0];
                    data.pos.y = (int)json[i]["Pos"][1];
                    data.EventId = (int)json[i]["EventId"];
                    // Every cell gets exactly two entries, Next1Id then Next2Id, in that order,
                    // whatever their values.
                    data.NextId.Add((int)json[i]["Next1Id"]);
                    data.NextId.Add((int)json[i]["Next2Id"]);
                    data.Icon = json[i]["Icon"].ToString();
                    _Data.Add(data.Id, data);
                }
                isFirstLoad = false;
            }
           
        }

    public void OnSingletonInit()
    {
    }
}
