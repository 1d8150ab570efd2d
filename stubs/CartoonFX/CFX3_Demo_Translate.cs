// Stand-in for the Cartoon FX 3 pack's demo helper CFX3_Demo_Translate: the effects' scripts only find
// it and switch it off, so it holds nothing of its own.
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour
{
}
