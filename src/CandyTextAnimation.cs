/*
 * Holds a public timer value, and its Start method does nothing.
 */
using UnityEngine;

public class CandyTextAnimation : MonoBehaviour
{
    public float timer;
    void Start()
    {
    }
}
