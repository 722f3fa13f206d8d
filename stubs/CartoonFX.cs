// Stand-in for Cartoon FX's particle helpers: plain components, as nothing renders particles here.
using UnityEngine;

public class CFX_AutoStopLoopedEffect : MonoBehaviour { }

public class CFX_AutoDestructShuriken : MonoBehaviour { }
