using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// The guild config tables: for now the founding row (createData), read from Config/FamilyCreate.
/// </summary>
public class FamilyConstDataManager : Singleton<FamilyConstDataManager>
{
    private const string FamilyCreatePath = "Config/FamilyCreate";

    public FamilyCreateData createData;

    /// <summary>
    /// Reads the founding table: one "name<TAB>value" a line (lines starting with # are comments);
    /// the value of FamilyBuildings is a list of id:level pairs separated by commas.
    /// </summary>
    public override void Init()
    {
        TextAsset table = Resources.Load(FamilyCreatePath, typeof(TextAsset)) as TextAsset;
        if (table == null)
        {
            ssLogger.LogError("FamilyCreate table not found");
            return;
        }
        FamilyCreateData data = new FamilyCreateData();
        string[] lines = table.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] cols = line.Split('\t');
            string value = cols.Length > 1 ? cols[1].Trim() : string.Empty;
            switch (cols[0].Trim())
            {
                case "SignMemberCount":
                    data.bSignMemberCount = byte.Parse(value);
                    break;
                case "SignMemberLevel":
                    data.wSignMemberLevel = ushort.Parse(value);
                    break;
                case "FamilyCreatingTime":
                    data.dwFamilyCreatingTime = uint.Parse(value);
                    break;
                case "DiamondCost":
                    data.wDiamondCost = ushort.Parse(value);
                    break;
                case "MoneyCost":
                    data.dwMoneyCost = uint.Parse(value);
                    break;
                case "FamilyBuildings":
                    List<FamilyInitBuildData> builds = new List<FamilyInitBuildData>();
                    string[] pairs = value.Split(',');
                    for (int j = 0; j < pairs.Length; j++)
                    {
                        string[] pair = pairs[j].Split(':');
                        if (pair.Length == 2)
                        {
                            FamilyInitBuildData build = new FamilyInitBuildData();
                            build.dwID = uint.Parse(pair[0].Trim());
                            build.dwLevel = uint.Parse(pair[1].Trim());
                            builds.Add(build);
                        }
                    }
                    data.astFamilyBuildings = builds.ToArray();
                    break;
            }
        }
        createData = data;
    }
}
