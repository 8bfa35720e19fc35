using UnityEngine;

/// <summary>
/// The product's identity, shown by UIDVersionSetter.
/// </summary>
public class SoftwareInformations : ScriptableObject
{
    public string productID;
    public string softwareVersion;
}
