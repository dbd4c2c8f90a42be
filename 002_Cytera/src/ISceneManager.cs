/*
 * Base scene manager whose Activate and Deactivate show or hide the GameObject assigned to
 * SceneContainer.
 */
using UnityEngine;
using Cytera.Evergreen.Launch;

public class ISceneManager : InitDependentMonoBehavior
{

    public GameObject SceneContainer;

    public virtual void Activate()
    {
        SceneContainer.SetActive(true);
    }

    public virtual void Deactivate()
    {
        SceneContainer.SetActive(false);
    }

}
