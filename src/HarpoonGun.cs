/*
 * Player gun that keeps the chains it has been given. When its owning actor shapeshifts, every
 * still-active chain is re-anchored to a newly pooled peg placed at the gun's centre. The peg
 * takes the gun's faction and lists each chain as a requisite of its Dependent component. The
 * chain list is then emptied.
 */
using System.Collections.Generic;
using UnityEngine;

public class HarpoonGun : PlayerGun
{
    #region Editor

    public InanimateEntity pegPrefab;

    #endregion

    #region Fields

    private List<Chain> _chains = new List<Chain>();

    #endregion


    #region Methods

    public void AddChain(Chain chain)
    {
        _chains.Add(chain);
    }

    protected override void Initialize()
    {
        base.Initialize();
        // The subscription is made only if the root entity exists and is an ActorEntity; otherwise
        // shapeshifts are never seen.
        IEntity entity = _emplacement.GetRootEntity();
        if (entity != null)
        {
            ActorEntity actor = entity as ActorEntity;
            if (actor != null)
            {
                actor.onShapeshift += OnShapeshift;
            }
        }        
    }

    public void OnShapeshift()
    {
        // The backward loop drops chains that went inactive, so a shapeshift with only dead chains
        // spawns no peg.
        for (int i = _chains.Count - 1; i >= 0; i--)
        {
            if (!ObjectUtils.IsActive(_chains[i]))
            {
                _chains.RemoveAt(i);
            }
        }
        if (_chains.Count > 0)
        {
            InanimateEntity peg = Managers.Pool.PopFromPool<InanimateEntity>(pegPrefab);
            peg.SetPosition(GetCenter());
            peg.SetFaction(GetFaction());
            // The peg prefab must carry a Dependent component.
            Dependent pegDependent = peg.GetComponent<Dependent>();
            for (int i = 0; i < _chains.Count; i++)
            {
                _chains[i].ConnectStart(peg);
                pegDependent.AddRequisite(_chains[i].gameObject);
            }
            _chains.Clear();
        }
    }

    #endregion
}
