/*
 * Base component holding a panda's level; ManyPanda extends it.
 */
using UnityEngine;

public class Panda : MonoBehaviour {
    public int Level;
    public int Income_of_second;
    public string Color;
}
