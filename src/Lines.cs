// Lines: only referenced as a type by CarBuilderController's _lines.
using UnityEngine;

public class Lines : MonoBehaviour
{
}
