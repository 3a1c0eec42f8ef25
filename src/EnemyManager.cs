/*
 * Limits how many enemies can attack at once by handing out a fixed pool of attack tokens per
 * token type, and keeps a plain list of registered enemies. Initialize fills the token pool from
 * attackTokenInformation. GetAttackToken gives out a token only when one is free and the caller
 * heads the waiting queue for that type; otherwise it records or refreshes the caller's request.
 * FixedUpdate drops requests not refreshed within RequestTimeout, so a requester has to keep
 * asking to hold its place. ReturnAttackToken puts a token back with a cooldown shortened by the
 * number of waiting requests, and removed requests are recycled through a spare list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;


public class EnemyManager : BaseManager
{
    /// <summary>
    /// Seconds a request survives without a fresh GetAttackToken call from its requester; after
    /// that it loses its queue position.
    /// </summary>
    private const float RequestTimeout = 0.5f;
    [ArrayElementTitle("type")] public AttackTokenInfo[] attackTokenInformation;

    private readonly List<EnemyEntity> _enemies = new List<EnemyEntity>();
    private readonly List<AttackToken> _attackTokens = new List<AttackToken>();
    private readonly List<TokenRequest> _requests = new List<TokenRequest>();
    /// <summary>
    /// Discarded TokenRequest objects that AddNewRequest reuses instead of allocating new ones.
    /// </summary>
    private readonly List<TokenRequest> _unusedRequests = new List<TokenRequest>();


    [Serializable]
    public class AttackTokenInfo
    {
        [Tooltip("The type of attack token that the below information applies to.")]
        public AttackTokenType type;

        [Tooltip("Number of attack tokens: that is, how many enemies of this type can attack at once.")]
        public DiffInt amount;

        [Tooltip("Time before a returned attack token becomes available again.")]
        public DiffFloat cooldown;
    }

    private class TokenRequest
    {
        public IAttackTokenRequester requester;
        public AttackTokenType tokenType;
        /// <summary>
        /// Fixes the queue position: set when the request is created or moved to another token type.
        /// </summary>
        public float firstRequestTime;
        /// <summary>
        /// Refreshed on every call from the requester; FixedUpdate compares it with Time.time to
        /// expire stale requests.
        /// </summary>
        public float lastRequestTime;
    }



    protected override void Initialize()
    {
        base.Initialize();

        for (int i = 0; i < attackTokenInformation.Length; i++)
            AddAttackTokens(attackTokenInformation[i]);
    }

    private void AddAttackTokens(AttackTokenInfo info)
    {
        // One token per unit of amount, so an amount of 3 adds three tokens of info.type.
        for (int i = 0; i < info.amount; i++)
            _attackTokens.Add(new AttackToken(info.type));
    }

    private void FixedUpdate()
    {
        // Walks backwards so that RemoveRequest(i) does not shift an entry that has not been
        // checked yet.
        for (int i = _requests.Count - 1; i >= 0; i--)
        {
            if (Time.time - _requests[i].lastRequestTime > RequestTimeout)
                RemoveRequest(i);
        }
    }

    /// <summary>
    /// The first token whose CanAssign accepts the type is picked. Even when a free token exists,
    /// the caller gets it only if no other requester has been queued longer for that type. On
    /// refusal the caller's request is queued or refreshed and null is returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public AttackToken GetAttackToken(AttackTokenType type, IAttackTokenRequester requester)
    {
        AttackToken token = null;

        // Identify any valid token
        for (int i = 0; i < _attackTokens.Count && token == null; i++)
        {
            if (_attackTokens[i].CanAssign(type))
                token = _attackTokens[i];
        }

        if (token != null && TryGrantRequest(type, requester))
            _attackTokens.Remove(token);
        else
        {
            CreateOrUpdateRequest(type, requester);
            // Cleared because a free token may have been found but refused by TryGrantRequest.
            token = null;
        }

        return token;
    }

    private bool TryGrantRequest(AttackTokenType type, IAttackTokenRequester requester)
    {
        bool grant = false;
        // Grants when nobody is queued for the type, or when the caller owns the oldest request,
        // which is then consumed. Otherwise the caller is queued behind it; GetAttackToken's else
        // branch then calls CreateOrUpdateRequest again, which only refreshes lastRequestTime.
        var request = GetOldestRequest(type);
        if (request == null)
            grant = true;
        else if (request.requester == requester)
        {
            grant = true;
            RemoveRequest(request);
        }
        else
            CreateOrUpdateRequest(type, requester);
        return grant;
    }

    private TokenRequest GetOldestRequest(AttackTokenType type)
    {
        TokenRequest oldestRequest = null;
        float oldestRequestTime = float.MaxValue;
        for (int i = 0; i < _requests.Count; i++)
        {
            // The strict comparison keeps the earlier-listed request when two share the same
            // firstRequestTime.
            if (_requests[i].tokenType == type && _requests[i].firstRequestTime < oldestRequestTime)
            {
                oldestRequest = _requests[i];
                oldestRequestTime = oldestRequest.firstRequestTime;
            }
        }
        return oldestRequest;
    }

    private void CreateOrUpdateRequest(AttackTokenType type, IAttackTokenRequester requester)
    {
        // Matches by requester only, so a requester asking for a different type moves its single
        // entry to the new type and the back of that queue.
        TokenRequest request = GetRequestByRequester(requester);
        if (request == null)
        {
            AddNewRequest(type, requester);
            return;
        }

        if (request.tokenType != type)
        {
            request.tokenType = type;
            // Changing type resets the queue position, so the request goes to the back of the new
            // type's queue.
            request.firstRequestTime = Time.time;
        }
        request.lastRequestTime = Time.time;
    }

    private TokenRequest GetRequestByRequester(IAttackTokenRequester requester)
    {
        TokenRequest result = null;
        for (int i = 0; i < _requests.Count && result == null; i++)
        {
            if (_requests[i].requester == requester)
                result = _requests[i];
        }
        return result;
    }

    private void AddNewRequest(AttackTokenType type, IAttackTokenRequester requester)
    {
        TokenRequest request;
        if (_unusedRequests.Count > 0)
        {
            request = _unusedRequests[_unusedRequests.Count - 1];
            _unusedRequests.RemoveAt(_unusedRequests.Count - 1);
        }
        else
            request = new TokenRequest();

        request.tokenType = type;
        request.requester = requester;
        request.firstRequestTime = Time.time;
        request.lastRequestTime = Time.time;
        _requests.Add(request);
    }

    private void RemoveRequest(TokenRequest request)
    {
        // The recycled object keeps its old requester and times until AddNewRequest overwrites
        // them.
        _unusedRequests.Add(request);
        _requests.Remove(request);
    }

    private void RemoveRequest(int index)
    {
        TokenRequest request = _requests[index];
        _unusedRequests.Add(request);
        _requests.RemoveAt(index);
    }

    /// <summary>
    /// The cooldown is divided by the number of queued requests for the type, counted as at least
    /// one. For example, a cooldown of 2 with factor 1 and 4 waiting requests gives 0.5. The ref
    /// parameter is set to null, so a second call with the same variable does nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void ReturnAttackToken(ref AttackToken token, float tokenCooldownFactor = 1)
    {
        if (token != null)
        {
            var info = GetAttackTokenInfo(token.type);
            float cooldown = info.cooldown * tokenCooldownFactor;
            cooldown /= Mathf.Max(1, GetRequestCount(token.type));
            token.Release(cooldown);
            _attackTokens.Add(token);
            token = null;
        }
    }

    private int GetRequestCount(AttackTokenType type)
    {
        int count = 0;
        for (int i = 0; i < _requests.Count; i++)
        {
            if (_requests[i].tokenType == type)
                count++;
        }
        return count;
    }

    private AttackTokenInfo GetAttackTokenInfo(AttackTokenType type)
    {
        AttackTokenInfo result = null;

        for (int i = 0; i < attackTokenInformation.Length && result == null;i++)
        {
            if (attackTokenInformation[i].type == type)
                result = attackTokenInformation[i];
        }

        return result;
    }



    public void RegisterEnemy(EnemyEntity enemy)
    {
        _enemies.Add(enemy);
    }

    public void UnregisterEnemy(EnemyEntity enemy)
    {
        _enemies.Remove(enemy);
    }

    /// <summary>
    /// Returns the live list, so callers see later registrations and removals.
    /// </summary>
    public List<EnemyEntity> GetEnemies()
    {
        return _enemies;
    }
}
