// Stand-in for the FastBlur camera image effect: nothing is rendered, so it is only a component
// the game switches on and off.
using UnityEngine;

public class FastBlur : MonoBehaviour
{
}
