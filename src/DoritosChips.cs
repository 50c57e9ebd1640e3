using UnityEngine;

/// <summary>
/// A chip on the board, tagged DoritosChips; doritos is the meme that dropped it.
/// </summary>
public class DoritosChips : MonoBehaviour {
  [HideInInspector] public Doritos doritos;
}
