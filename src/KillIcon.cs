/*
 * Shows one objective's icon in the kills display, with a kill or flee overlay enabled once the
 * objective is gone. Initialize fills the enemy image through the objective manager and takes the
 * sort order from the objective. CompareTo then sorts icons by that order, ascending.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utils.Components;
using EvreriaXnaUnity;

public class KillIcon : PoolObject, IComparable<KillIcon>
{
    public Image enemyImage;
    public Image killImage;
    public Image fleeImage;

    public int order;
    private IObjective _objective;

    public void Initialize(IObjective objective)
    {
        _objective = objective;
        Managers.Objective.InitializeObjectiveIcon(enemyImage, objective);
        int iconOrder = objective.GetIconOrder();
        order = iconOrder;
        // An order of 0 is only logged; the icon still works and sorts together with any others at
        // 0.
        if (iconOrder == 0)
        {
            Log.Err("Objective icon with no defined order: " + enemyImage.sprite);
        }
        enemyImage.enabled = true;
        killImage.enabled = false;
        fleeImage.enabled = false;
    }

    /// <summary>
    /// Native sizing runs at Start, so it uses whichever sprite Initialize set before the first
    /// frame.
    /// </summary>
    private void Start()
    {
        enemyImage.SetNativeSize();
    }

    public IObjective GetObjective()
    {
        return _objective;
    }

    public void ObjectiveRemoved(bool fled)
    {
        if (fled)
        {
            fleeImage.enabled = true;
        }
        else
        {
            killImage.enabled = true;
        }
    }

    /// <summary>
    /// An icon counts as onscreen until either overlay has been enabled.
    /// </summary>
    public bool IsOnscreen()
    {
        return !killImage.enabled && !fleeImage.enabled;
    }

    public int CompareTo(KillIcon other)
    {
        return order.CompareTo(other.order);
    }

    public void SetOutline(Color color, int width)
    {
        // The outline is applied through the enemy image's material, so it surrounds the enemy
        // sprite only.
        enemyImage.material.SetOutline(color, width, 1);
    }
}
