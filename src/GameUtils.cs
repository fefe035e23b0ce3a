/*
 * Static lookup helpers over the singleton data models: event data for a grid index, the CN string
 * of a text entry, and a skeleton data path for each player ID.
 */
using System;
public class GameUtils
{
    public static EventData GetEventDataByIndex(int index)
    {
        // Chains two lookups: the grid entry at index supplies EventId, which then serves as the
        // key into the events model.
        return EventsModel.Instance.GetDataById(GridsModel.Instance.GetDataById(index).EventId);
    }

    public static string GetTextById(int id)
    {
        return TextsModel.Instance.GetDataById(id).CN;
    }

    internal static string GetSk(int playerId)
    {
        // IDs 1 through 12 each map to a fixed resource path; any other ID throws
        // NotImplementedException naming the ID.
        if (playerId == 1) return "C_Spines/yanjing/220316_yanjingdaye_SkeletonData";
        if (playerId == 2) return "C_Spines/yujie/220316_yujie_SkeletonData";
        if (playerId == 3) return "C_Spines/daye/220316_daye_SkeletonData";
        if (playerId == 4) return "C_Spines/dagedaren/220316_dange_SkeletonData";
        if (playerId == 5) return "C_Spines/dama/220316_dama_SkeletonData";
        if (playerId == 6) return "C_Spines/nimei/220316_nimei_SkeletonData";
        if (playerId == 7) return "C_Spines/jizai/220316_jizai_SkeletonData";
        if (playerId == 8) return "C_Spines/zhandouji/220316-zhandouji_SkeletonData";
        if (playerId == 9) return "C_Spines/zpr/220316_zpr_SkeletonData";
        if (playerId == 10) return "C_Spines/jxwg/220316_jxwg_SkeletonData";
        if (playerId == 11) return "C_Spines/guai_1/220316_addmon1_SkeletonData";
        if (playerId == 12) return "C_Spines/guai_2/220316_addmon2_SkeletonData";
        throw new NotImplementedException("PlayerId is out id:"+playerId);
    }
}
