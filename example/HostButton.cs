// Stands in for an NGUI button as the Unity editor wires it: a press calls the method its scene gave it.
using UnityEngine;

public class HostButton : MonoBehaviour
{
	public System.Action Click;
}
