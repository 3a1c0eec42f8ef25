/*
 * Keeps the list of registered actor entities and raises the matching event after each add or
 * remove, so subscribers already see the updated list. GetEntities returns that live list.
 */
using System.Collections.Generic;

public class EntityManager : BaseManager
{
    public delegate void EntityRegistrationDelegate(IEntity entity);

    public EntityRegistrationDelegate entityRegisterEvent;
    public EntityRegistrationDelegate entityUnregisterEvent;

    private readonly List<ActorEntity> _entities = new List<ActorEntity>();

    public void RegisterEntity(ActorEntity entity)
    {
        _entities.Add(entity);
        entityRegisterEvent?.Invoke(entity);
    }

    public void UnregisterEntity(ActorEntity entity)
    {
        _entities.Remove(entity);
        entityUnregisterEvent?.Invoke(entity);
    }

    public List<ActorEntity> GetEntities()
    {
        return _entities;
    }
}
