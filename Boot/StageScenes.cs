// The start's stage scenes: what a stage's scene file holds (the Scene values, the spawners that the
// stage's SpawnManager runs by SpawnOrderEnum, the players' and enemies' prefabs, the foreground with
// its ground), in its plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StageScenes
{
    // The width of a stage: two screens (the camera shows 48 units across).
    private const float LevelWidth = 96f;
    // The invisible walls around the view keep the players in; a delivery capsule, dropped from above them, passes them.
    private const int WallLayer = 8;
    private const int CapsuleLayer = 9;
    // The actors' and items' solid boxes stand on the ground and the walls, not on each other.
    private const int GroundableLayer = 12;
    private static EnemyEntity _enemy;

    /// <summary>The scene data of a stage scene (an ActionSceneManager's), beside its managers.</summary>
    public static void Build(Type sceneManager, GameObject root, Scene scene)
    {
        if (!typeof(ActionSceneManager).IsAssignableFrom(sceneManager))
        {
            return;
        }
        scene.levelWidth = LevelWidth;
        // The camera and the players start at the stage's centre.
        scene.cameraAnchor = new Vector2(0.5f, 0.5f);
        PlayersManager players = root.GetComponentInChildren<PlayersManager>();
        // A calsatia, and the pilot that its death ejects (PlayersManager.EjectPilot).
        players.playerPrefabs = new BasePlayer[] { PlayerPrefab(typeof(CalsatiaPlayerEntity)), PlayerPrefab(typeof(PilotPlayerEntity)) };
        // A player who starts in a stage (Start in the continue countdown) chooses a calsatia in the mid-game menu.
        players.playerSelectPrefab = (BasePlayer)Placeholders.Prefab(typeof(MidGameCalsatiaSelectPlayer), "PlayersManager.playerSelectPrefab.MidGame");
        // A stage's players arrive in a delivery capsule (ActionPlayer.SpawnViaCapsule), which falls on its groundable.
        GameObject capsule = EngineLoop.CreatePrefab("Action Delivery Capsule");
        capsule.AddComponent<RectTransform>();
        Groundable(capsule, typeof(Groundable)).layer = CapsuleLayer;
        Physics2D.IgnoreLayerCollision(WallLayer, CapsuleLayer);
        Physics2D.IgnoreLayerCollision(GroundableLayer, GroundableLayer);
        Physics2D.IgnoreLayerCollision(GroundableLayer, CapsuleLayer);
        players.capsulePrefab = Placeholders.Add<ActionDeliveryCapsule>(capsule);
        // The replacement calsatia that a capsule brings an ejected pilot (ActionDeliveryCapsule.SpawnReissue): a trigger that
        // the pilot's form touches to ride it, on a body that falls and rests on a solid box.
        players.reissuePrefab = Pickup<MechaReissue>("Mecha Reissue");

        // The stage's enemies, placed at the spawner's anchor, 15 units right of the players: a squad's waves, which its
        // trigger releases (EnemySquadWaveTrigger), a boss stage's one boss and the waves that support it as it is
        // worn down (EnemySupportSpawner), a convoy's trucks or the shield generator. A city's buildings stand where
        // their own spawner spreads them (BuildingSpawner: the first on the stage's west half).
        StageTypeEnum stage = (StageTypeEnum)Enum.Parse(typeof(StageTypeEnum), scene.sceneName);
        var spawner = new GameObject("Enemy Spawner", typeof(RectTransform));
        spawner.transform.SetParent(root.transform, false);
        var anchor = new GameObject("Anchor", typeof(RectTransform));
        anchor.transform.SetParent(spawner.transform, false);
        anchor.transform.localPosition = new Vector3(15f, 0f, 0f);
        Placeholders.Add<Anchor>(anchor);
        Placeholders.Add<AnchoredDistributor>(spawner);
        if (stage.IsSquad())
        {
            Placeholders.Add<EnemySquadSpawner>(spawner);
            Placeholders.Add<EnemySquadWaveTrigger>(spawner);
        }
        else if (stage == StageTypeEnum.Supertank || stage == StageTypeEnum.Battleship
            || stage == StageTypeEnum.KnightRobotPrototypeBoss || stage == StageTypeEnum.KnightRobotBoss)
        {
            // The last tier's reinforcement is the final boss (VictoryManager.GetVictoryText): its victory ends the run.
            scene.isFinalBoss = stage == StageTypeEnum.KnightRobotBoss;
            Placeholders.Add<BossSpawner>(spawner).bossPrefab = EnemyPrefab();
            Placeholders.Add<EnemySupportSpawner>(spawner);
        }
        else if (stage.IsConvoy())
        {
            // A convoy of one truck (EnemySpawnManager.convoyEnemies); the scene's time limit, after which the trucks
            // off the view escape (TimeLimitManager, ObjectiveManager.ConvoyEscapeCoroutine).
            ConvoySpawner convoy = Placeholders.Add<ConvoySpawner>(spawner);
            convoy.enemies = new[] { EntityEnum.ConvoyTruck };
            convoy.spawnAmount = 1;
            scene.timeLimit = 30f;
        }
        else if (stage == StageTypeEnum.ShieldGenerator)
        {
            // The generator, the stage's boss.
            Placeholders.Add<BossSpawner>(spawner).bossPrefab = ShieldGeneratorPrefab();
        }
        else if (stage == StageTypeEnum.City)
        {
            // The city's buildings, its objectives: one building (a total health of 1 is reached by the first).
            var buildings = new GameObject("Building Spawner", typeof(RectTransform));
            buildings.transform.SetParent(root.transform, false);
            Placeholders.Add<BuildingSpawner>(buildings).totalHealth = 1;
        }
    }

    /// <summary>The scene data that a manager of a stage can't run without.</summary>
    public static void Setup(Component component)
    {
        if (component is CameraManager camera)
        {
            Wall(camera.invisibleWallPrefab);
        }
        if (component is PixelPerfectCameraManager pixelPerfect)
        {
            Wall(pixelPerfect.leftWall);
            Wall(pixelPerfect.rightWall);
            Wall(pixelPerfect.ceiling);
        }
        if (component is EnemyManager enemyTokens)
        {
            // One attack token of each kind (EnemyManager.GetAttackToken): one enemy of a kind attacks at a time.
            enemyTokens.attackTokenInformation = Enum.GetValues(typeof(AttackTokenType)).Cast<AttackTokenType>().Where(type => type != AttackTokenType.None)
                .Select(type => new EnemyManager.AttackTokenInfo { type = type, amount = 1, cooldown = 0f }).ToArray();
        }
        if (component is LayerManager layers)
        {
            // Each faction's projectiles on a layer of their own (LayerManager.GetProjectileLayer), 10 and on.
            layers.projectileLayerMasks = Enum.GetValues(typeof(FactionEnum)).Cast<FactionEnum>()
                .Select(faction => new LayerManager.ProjectileLayerMask { faction = faction, layerMask = 1 << (10 + (int)faction) }).ToArray();
        }
        if (component is ObjectiveManager objectives && objectives.offscreenRadarPrefab.indicatorPrefab.arrow.GetComponent<Animator>() == null)
        {
            // An indicator's arrow is animated (OffscreenIndicator.ResetAnimation).
            objectives.offscreenRadarPrefab.indicatorPrefab.arrow.gameObject.AddComponent<Animator>();
        }
        if (component is SceneComponentsManager components)
        {
            components.stageForegrounds = new[] { Foreground() };
        }
        if (component is EnemySpawnManager enemies)
        {
            // One ground enemy, worth 10, and a wave's budget of one of them.
            enemies.enemies = new[] { EnemyPrefab() };
            enemies.enemyBudget = 10;
            enemies.enemyCount = 1;
            enemies.convoyEnemies = new[] { TruckPrefab() };
        }
        if (component is StructureManager structures)
        {
            structures.buildingPrefabs = new[] { BuildingPrefab() };
        }
        if (component is HazardManager hazards)
        {
            // A world draws one hazard (World, HazardManager.CreateWorldHazards), fog, which a stage has at its incidence (at most 1).
            hazards.hazards = new BaseHazard[] { (FogHazard)Placeholders.Prefab(typeof(FogHazard), "FogHazard") };
            hazards.worldHazards = 1;
            hazards.hazardStageIncidence = 1f;
            hazards.maxStageHazards = 1;
        }
        if (component is PickupManager pickups)
        {
            // A killed enemy's scrap in large (5) and small (1) coins, and a core each 5 scrap; each pickup has its effect.
            pickups.scrapPickupPrefabs = new[] { Pickup<ScrapPickup>("Large Scrap"), Pickup<ScrapPickup>("Scrap") };
            pickups.scrapPickupPrefabs[0].isLarge = true;
            pickups.pickupRatios = new[] { new PickupManager.PickupRatio { pickupPrefab = Pickup<CorePickup>("Core"), scrapPerPickup = 5 } };
            pickups.onPickedUp = Enum.GetValues(typeof(PickupType)).Cast<PickupType>().Select(type => new PickupManager.OnPickedUpInfo { pickup = type }).ToArray();
        }
        if (component is EffectsManager effects)
        {
            Bursts(effects.jumpEffectPrefab, effects.landingExplosionVsStructuresPrefab);
        }
        if (component is FluidManager fluids && fluids.fluidsInfo.Length == 0)
        {
            // FluidManager.CheckIntroSinking reads the info of the stage's fluid, None by default.
            var none = ScriptableObject.CreateInstance<FluidInfo>();
            Placeholders.Fill(none, 0, new HashSet<Type> { typeof(FluidInfo) });
            fluids.fluidsInfo = new[] { none };
        }
    }

    /// <summary>
    /// A player's prefab: an ActionPlayer whose entity (a calsatia's or a pilot's) has one form, made from its prefab
    /// under it (ActorEntity.InitializeForms): one that walks, jumps and shoots, with a body and a groundable box.
    /// </summary>
    private static ActionPlayer PlayerPrefab(Type entity)
    {
        GameObject form = EngineLoop.CreatePrefab(entity.Name + " Form");
        form.AddComponent<RectTransform>();
        form.AddComponent<Rigidbody2D>();
        // The form's bounds (BaseActor.InitializeBounds), a trigger so that it doesn't stand on things itself.
        var bounds = form.AddComponent<BoxCollider2D>();
        bounds.size = new Vector2(1f, 2f);
        bounds.offset = new Vector2(0f, 1f);
        bounds.isTrigger = true;
        Groundable(form, typeof(JumperGroundable));
        PlayerForm playerForm = Placeholders.Add<PlayerForm>(form);
        Placeholders.Add<PlayerWalk>(form);
        Placeholders.Add<PlayerJump>(form);
        Placeholders.Add<PlayerFormModuleHandler>(form);
        // Its ranged attack, the one that works without its clip: a Ranged press shoots its gun straight ahead at once
        // (Attack.shootImmediately), a bullet of 10 damage, without ammo.
        Placeholders.Add<AnimationEventRelay>(form);
        Placeholders.Add<ActorAnimationController>(form);
        var gun = new GameObject("Gun", typeof(RectTransform));
        gun.transform.SetParent(form.transform, false);
        gun.transform.localPosition = new Vector3(0.5f, 1f, 0f);
        // Added bare: the form's components that its code gets are the form's own.
        PlayerGun playerGun = gun.AddComponent<PlayerGun>();
        Placeholders.Fill(playerGun, 0, new HashSet<Type> { typeof(PlayerGun) });
        playerGun.useAmmo = false;
        playerGun.projectilePrefab = BulletPrefab("Bullet", 10);
        PlayerAttack attack = Placeholders.Add<PlayerAttack>(form);
        attack.buttons = new[] { InputActionEnum.Ranged };
        attack.type = AttackTypeEnum.GroundAndAir;
        attack.shootImmediately = true;
        // Ahead: angles are clockwise from up (DirectionUtils.AngleToUnaryVector), mirrored when facing left.
        attack.shootAngle = 90;
        // Its own gun, and it is its own ground equivalent (Attack.GetGroundAnimation).
        UnityEngine.Object.DestroyImmediate(attack.gun.gameObject);
        UnityEngine.Object.DestroyImmediate(attack.groundEquivalent.gameObject);
        attack.gun = playerGun;
        attack.groundEquivalent = null;
        Placeholders.Add<PlayerActionsController>(form).actions = new BaseAction[] { attack };

        GameObject player = EngineLoop.CreatePrefab(entity.Name);
        player.AddComponent<RectTransform>();
        // Each before the ones whose code gets it, which would add another.
        ActionPlayer actionPlayer = Placeholders.Add<ActionPlayer>(player);
        ((PlayerEntity)Placeholders.Add(player, entity)).formPrefabs = new[] { playerForm };
        return actionPlayer;
    }

    /// <summary>
    /// The stages' foreground, for the land tiles (SceneComponentsManager.HasGround): a ground as wide as the
    /// stage, its top at y = 0, the base ground level (SceneComponentsManager.GetGroundLevel).
    /// </summary>
    private static SceneForeground Foreground()
    {
        GameObject ground = EngineLoop.CreatePrefab("Ground");
        ground.AddComponent<RectTransform>();
        var box = ground.AddComponent<BoxCollider2D>();
        box.size = new Vector2(LevelWidth, 3f);
        box.offset = new Vector2(0f, -1.5f);
        // A body that doesn't move, which what stands on it is carried by (CarryMovement.Attach).
        ground.AddComponent<Rigidbody2D>().isKinematic = true;
        GameObject foreground = EngineLoop.CreatePrefab("Foreground");
        foreground.AddComponent<RectTransform>();
        SceneForeground prefab = Placeholders.Add<SceneForeground>(foreground);
        prefab.terrainTypes = new[] { TerrainEnum.Desert, TerrainEnum.Beach };
        prefab.groundPrefab = Placeholders.Add<Ground>(ground);
        // Land: no water (SceneForeground.Initialize), no hills.
        prefab.waterPrefab = null;
        prefab.hillSpawnerPrefab = null;
        return prefab;
    }

    /// <summary>An enemy: its entity its own default form, on the ground, with a body and a groundable box.</summary>
    private static EnemyEntity EnemyPrefab()
    {
        if (_enemy != null)
        {
            return _enemy;
        }
        EnemyEntity entity = Enemy("Enemy", EntityEnum.Tank);
        GameObject enemy = entity.gameObject;
        // Worth 5 scrap (CurrencyConstants.ValueToScrap).
        entity.value = 10;
        Placeholders.Add<AIForm>(enemy);
        // It keeps 5 units from a player it follows (FollowTargetSelector), facing it (AIMovement).
        Placeholders.Add<AITargeting>(enemy);
        Placeholders.Add<FollowTargetSelector>(enemy);
        Placeholders.Add<AIMovement>(enemy);
        // Its gun shoots on its own (AIGun.autoShoot), each 2 s after a 1 s charge, ahead at the player it faces: a
        // bullet of 20 damage.
        var gun = new GameObject("Gun", typeof(RectTransform));
        gun.transform.SetParent(enemy.transform, false);
        gun.transform.localPosition = new Vector3(1.5f, 1f, 0f);
        AIGun aiGun = gun.AddComponent<AIGun>();
        Placeholders.Fill(aiGun, 0, new HashSet<Type> { typeof(AIGun) });
        aiGun.chargeEffectPrefab = null;
        aiGun.projectilePrefab = BulletPrefab("Enemy Bullet", 20);
        return _enemy = entity;
    }

    /// <summary>
    /// A convoy's truck, of 50 health (NonPlayerEntity.maxHealth): it drives west (StageEdgeTargetSelector), past the
    /// players at the centre, and on past the view's edge (a clearance of -5 units), where an escape loses it
    /// (ObjectiveManager.RemoveEscapedObjectives); its groundable passes the walls, as the capsule's does.
    /// </summary>
    private static EnemyEntity TruckPrefab()
    {
        EnemyEntity truck = Enemy("Convoy Truck", EntityEnum.ConvoyTruck);
        truck.GetComponentInChildren<Groundable>().gameObject.layer = CapsuleLayer;
        Placeholders.Add<AIForm>(truck.gameObject);
        Placeholders.Add<AITargeting>(truck.gameObject);
        Placeholders.Add<StageEdgeTargetSelector>(truck.gameObject).movementDirection = Vector2.left;
        Placeholders.Add<AIMovement>(truck.gameObject).screenBoundsClearance = new Vector2(-5f, 0f);
        return truck;
    }

    /// <summary>
    /// The shield generator: a boss that stands still, of 50 health (NonPlayerEntity.maxHealth), without turrets (its
    /// name counts them, ShieldGeneratorBossName).
    /// </summary>
    private static EnemyEntity ShieldGeneratorPrefab()
    {
        EnemyEntity generator = Enemy("Shield Generator", EntityEnum.ShieldGenerator);
        Placeholders.Add<AIForm>(generator.gameObject);
        Placeholders.Add<ShieldGeneratorBossName>(generator.gameObject);
        return generator;
    }

    /// <summary>
    /// A building, 6 × 2 units above its base, not climbable (no edges nor top); its health is its weak points'
    /// (WeakPointPopulator): a row of three of 20 health (WeakPoint's comment), which a shot straight ahead hits, each
    /// adding half its health (30 in all). It crumbles when destroyed, sinking on a body that doesn't collide.
    /// </summary>
    private static Building BuildingPrefab()
    {
        GameObject weakPoint = EngineLoop.CreatePrefab("Weak Point");
        weakPoint.AddComponent<RectTransform>();
        var box = weakPoint.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1f, 1f);
        box.isTrigger = true;
        WeakPoint weak = Placeholders.Add<WeakPoint>(weakPoint);
        weak.maxHealth = 20;

        GameObject building = EngineLoop.CreatePrefab("Building");
        building.AddComponent<RectTransform>();
        building.AddComponent<SpriteRenderer>().size = new Vector2(6f, 2f);
        var bounds = building.AddComponent<BoxCollider2D>();
        bounds.size = new Vector2(6f, 2f);
        bounds.offset = new Vector2(0f, 1f);
        bounds.isTrigger = true;
        building.AddComponent<Rigidbody2D>().isKinematic = true;
        Building prefab = Placeholders.Add<Building>(building);
        // The first of the buildings' types (its icon's order), and the enemy's (its faction, Players by default, is the
        // weak points').
        prefab.entityEnum = EntityEnum.BrickBuilding;
        prefab.faction = FactionEnum.Enemies;
        prefab.isClimbable = false;
        prefab.structureMaterial = null;
        prefab.topPrefab = null;
        UnityEngine.Object.DestroyImmediate(prefab.windows.gameObject);
        // Its size is its own, not a bounder's (Building.SetMaxHeight's, for a spawner's maxHeight, -1 here).
        UnityEngine.Object.DestroyImmediate(building.GetComponent<BaseBounder>());
        Placeholders.Add<CrumbleDeathSequence>(building).rubblePrefab = null;
        var populator = new GameObject("Weak Points", typeof(RectTransform));
        populator.transform.SetParent(building.transform, false);
        Placeholders.Add<WeakPointPopulator>(populator).weakPointPrefab = weak;
        return prefab;
    }

    /// <summary>An enemy's entity, on its body, with its bounds and a groundable box.</summary>
    private static EnemyEntity Enemy(string name, EntityEnum type)
    {
        GameObject enemy = EngineLoop.CreatePrefab(name);
        enemy.AddComponent<RectTransform>();
        enemy.AddComponent<Rigidbody2D>();
        var bounds = enemy.AddComponent<BoxCollider2D>();
        bounds.size = new Vector2(2f, 2f);
        bounds.offset = new Vector2(0f, 1f);
        bounds.isTrigger = true;
        Groundable(enemy, typeof(Groundable));
        EnemyEntity entity = Placeholders.Add<EnemyEntity>(enemy);
        entity.entityEnum = type;
        return entity;
    }

    /// <summary>A bullet: a trigger on a body that flies at its speed without falling.</summary>
    private static Bullet BulletPrefab(string name, int damage)
    {
        GameObject bullet = EngineLoop.CreatePrefab(name);
        bullet.AddComponent<RectTransform>();
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0f;
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        Bullet prefab = Placeholders.Add<Bullet>(bullet);
        prefab.baseDamage = new Damage(damage, damage, damage, AttackRangeType.Projectile);
        // Drawn with the actors' shader, whose outline marks an enemy's shots (ProjectileManager.GetOutlinedMaterial).
        var actor = new Material(new Shader("Actor")) { name = "Actor" };
        actor.SetColor("_OutlineColor", Color.clear);
        actor.SetFloat("_OutlineWidth", 0f);
        actor.SetFloat("_OutlineRounding", 0f);
        bullet.GetComponent<SpriteRenderer>().sharedMaterial = actor;
        return prefab;
    }

    /// <summary>
    /// An invisible wall: a block as tall (and the ceiling as wide) as the stage's view and more, placed beside the view by
    /// its extents (CameraManager.UpdateOrthoSize); on its layer, with a body that doesn't move, which what stands on it
    /// is carried by (CarryMovement.Attach).
    /// </summary>
    private static void Wall(BoxCollider2D wall)
    {
        wall.size = new Vector2(100f, 100f);
        wall.gameObject.layer = WallLayer;
        if (wall.GetComponent<Rigidbody2D>() == null)
        {
            wall.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        }
    }

    /// <summary>A pickup: a trigger that the players' forms touch, on a body that falls and rests on a solid box above its feet.</summary>
    private static T Pickup<T>(string name) where T : PhysicalObject
    {
        GameObject pickup = EngineLoop.CreatePrefab(name);
        pickup.AddComponent<RectTransform>();
        pickup.AddComponent<Rigidbody2D>();
        pickup.AddComponent<BoxCollider2D>().isTrigger = true;
        var solid = new GameObject("Solid", typeof(RectTransform));
        solid.transform.SetParent(pickup.transform, false);
        var box = solid.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.offset = new Vector2(0f, 0.25f);
        solid.layer = GroundableLayer;
        return Placeholders.Add<T>(pickup);
    }

    /// <summary>Particle explosions burst their particles: one burst each (ParticleSystemWrapper.Burst resizes the first).</summary>
    private static void Bursts(params Component[] prefabs)
    {
        foreach (ParticleSystem system in prefabs.SelectMany(p => p.GetComponentsInChildren<ParticleSystem>(true)))
        {
            system.emission.SetBursts(new[] { new ParticleSystem.Burst() });
        }
    }

    /// <summary>A groundable child: the solid box that stands on the ground, 1 × 2 units above the object's feet.</summary>
    private static GameObject Groundable(GameObject owner, Type type)
    {
        var groundable = new GameObject("Groundable", typeof(RectTransform));
        groundable.transform.SetParent(owner.transform, false);
        var box = groundable.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1f, 2f);
        box.offset = new Vector2(0f, 1f);
        groundable.layer = GroundableLayer;
        Placeholders.Add(groundable, type);
        return groundable;
    }
}
