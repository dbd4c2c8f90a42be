/*
 * Empty abstract base for crew frames; it adds nothing to its init-dependent parent.
 */
using Cytera.Core;
using Cytera.MobileNetwork;
using UnityEngine;

public abstract class BaseCrewFrame : InitDependentMonoBehavior
{
}
