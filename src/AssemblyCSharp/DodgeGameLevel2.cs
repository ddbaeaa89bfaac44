/*
 * SetSpecies shows one enemy group and counts from 1: SetSpecies(2) shows only _species[1], and 0
 * hides them all.
 */
using UnityEngine;

/// <summary>
/// 有两种敌人的一关
/// </summary>
public class DodgeGameLevel2 : DodgeGameLevel
{
    [SerializeField]
    private GameObject[] _species;//两种敌人

    public void SetSpecies(int species)
    {
        for (int i = 0; i < _species.Length; i++)
        {
            _species[i].SetActive(i == species - 1);
        }
    }
}
