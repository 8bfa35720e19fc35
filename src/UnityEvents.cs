/*
 * Concrete serializable UnityEvent types, so that int, float and bool-array events can appear in
 * the Inspector.
 */
using UnityEngine.Events;

[System.Serializable]
public class UnityEventInt : UnityEvent<int>
{ }

[System.Serializable]
public class UnityEventFloat : UnityEvent<float>
{ }

[System.Serializable]
public class UnityEventBoolArray : UnityEvent<bool[]>
{ }
