/*
 * Loads the text table from the TextsConfig JSON array into the shared dictionary, keyed by Id and
 * holding the CN and Icon strings, through the QSingleton instance.
 */
using QFramework;
using UnityEngine;
using LitJson;

public class TextsModel : BaseModel<TextData>,ISingleton
{
    public static TextsModel Instance
    {
        get
        {
            return QSingleton<TextsModel>.Instance;
        }
    }

    private bool isFirstLoad = true;

    public override void LoadData()
    {
       
        // isFirstLoad makes loading happen once, so a second call cannot add duplicate keys.
        if (isFirstLoad)
        {
            TextAsset asset = UnityEngine.Resources.Load<TextAsset>("Config/TextsConfig");
            JsonData json = LitJson.JsonMapper.ToObject(asset.text);


            for (int i = 0; i < json.Count; i++)
            {
                TextData tData = new TextData();
                tData.Id = (int)json[i]["Id"];
                tData.CN = (json[i]["CN"]).ToString();
                tData.Icon = (json[i]["Icon"]).ToString();
                // Ids must be unique in the file, since Dictionary.Add throws on a repeated key.
                _Data.Add(tData.Id, tData);
            }

            isFirstLoad = false;
        }
        
    }

    public void OnSingletonInit()
    {
    }
}
