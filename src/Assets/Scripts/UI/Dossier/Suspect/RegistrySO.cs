/*
 * Asset that pairs string IDs with suspect assets in a list edited in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewRegistry", menuName = "Game/Registry")]
public class RegistrySO : ScriptableObject
{
    [SerializeField] private List<RegistrySuspectSO> registrySuspects;

}

[System.Serializable]
public class RegistrySuspectSO
{
    public string ID;
    public SuspectSO SuspectSO;
}
