/*
 * Holds the two serialized lists of localization entries that LocalizationHelper.InitNecessaryData
 * loads into its always-available table.
 */
using System.Collections.Generic;
using IxdeZo;
using UnityEngine;

public class LocalizationNecessary : MonoSingleton<LocalizationNecessary>
{
    public List<IxdeZo.LocalizationData> LocalizationNecessaryData = new List<IxdeZo.LocalizationData>();
    public List<IxdeZo.LocalizationData> LocalizationPrefabNecessary = new List<IxdeZo.LocalizationData>();
}
