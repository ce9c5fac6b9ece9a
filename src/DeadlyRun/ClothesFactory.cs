/*
 * Builds clothing objects from ClothesConfig. CreateCloth looks up the config entry by id, loads
 * its prefab from Resources by the stored path without ".prefab", and instantiates it. It then
 * writes the entry's clothType into every Cloth in the hierarchy and assigns the whole entry to
 * the root Cloth. GetRandomCloth picks among the entries of one type and sometimes returns none on
 * purpose.
 */
using DeadlyRun.Configs;
using DeadlyRun.Game.Players;
using UnityEngine;
using Resources = UnityEngine.Resources;

namespace DeadlyRun 
{
    public static class ClothesFactory 
  {
    public const string CLOTHES_PATH = "Prefabs/Game/Player/Clothes/";
    private static ClothesConfig clothesConfig;

    /// <summary>
    /// The config is read once, the first time this class is used.
    /// </summary>
    static ClothesFactory() {
      clothesConfig = AppConfig.ClothesConfig;
    }

    public static Cloth CreateCloth(int clothId) {
      var data = clothesConfig.clothes.Find(cd => cd.id == clothId);
      var instance = Resources.Load(data.path.Replace(".prefab","")) is { } o ? Object.Instantiate(o) as GameObject : null;

      if (instance == null) {
        Debug.LogError("Cloth not found");
        return null;
      }
      var cloth = instance.GetComponent<Cloth>();

      if (cloth == null) {
        Debug.LogError("No BoneAttachment on cloth");
        return null;
      }
      
      // GetComponentsInChildren also returns the root's own Cloth, so the root gets the type here
      // as well as the full data below.
      foreach (var piece in cloth.GetComponentsInChildren<Cloth>()) {
        piece.data.clothType = data.clothType;
      }

      cloth.data = data;

      return cloth;
    }
    public static Cloth GetRandomCloth(ClothType clothType) {
      var clothes = clothesConfig.clothes.FindAll(cd => cd.clothType == clothType);
      if (clothes.Count == 0)
        return null;
      // The integer Range excludes its maximum, so the index runs from -1 to Count-1. With 3
      // entries, one roll in 4 yields -1 and no cloth.
      var index = Random.Range(-1, clothes.Count);
      if (index == -1)
        return null;
      return CreateCloth(clothes[index].id);
    }
  }
}
