// The characters of CharacterContainer, as plain data in the game's own classes: each a prefab with
// its health, a move, an attack, two skills and a trait, and an avatar of blank art. Costs are on
// the scale the tutorial counts with (about 100 resources a turn): a step 15-25, an attack 30.
using System.Linq;
using UnityEngine;
using DurationType = TurnBasedObject.DurationType;

/// <summary>
/// Builds every playable character as a prefab in code and hands them to a CharacterContainer. Each
/// character method returns its CharacterData after Kit has attached a move, an attack, a trait and
/// its skills.
/// </summary>
public static class Characters
{
    /// <summary>The container of the scene; a character's id is its index here.</summary>
    public static CharacterContainer Build()
    {
        // The order here fixes each character's id: Nyx is 0, Chase 1 and Nerys 13. Inserting a
        // character in the middle shifts the ids of every one after it.
        var characters = new[] { Nyx(), Chase(), Fia(), Galen(), Ogg(), Gunnar(), Dreadus(), Fisk(), Amara(), Kiri(), Brom(), Zahra(), Sylva(), Nerys() };
        // Sets the container's characters field by name on a new scene object and returns the
        // added component.
        return Wiring.Add<CharacterContainer>(new GameObject("CharacterContainer"), ("characters", characters));
    }

    /// <summary>The tutorial's enemy (Board's skeletonPrefab): a move and an attack, no skills.</summary>
    public static CharacterData Skeleton()
    {
        // Health 15 and the UNDEAD type; the types array is empty for characters that pass no
        // type.
        var c = Character("Skeleton", "A risen skeleton: frail and slow, but never alone.", 15, CharacterType.UNDEAD);
        // Move has range 1 at cost 20; the attack deals 4 physical damage at range 1 and costs 30,
        // like every attack. The trait is DeadlyTrait with its two fields set by name.
        return Kit(c, Move(c, 1, 20), Attack<AttackSkill>(c, 4, DamageType.PHYSICAL, 1),
            Trait<DeadlyTrait>("deadly", ("missingHpPercentage", 0.1f), ("damageType", DamageType.PHYSICAL)));
    }

    private static CharacterData Nyx()
    {
        var c = Character("Nyx", "An assassin. Nyx turns invisible, slips past the front line and finishes off enemies left alone.", 25);
        // Stealth counts down only at START_CASTER, that is when TurnHandler.CountDownDurations
        // runs at the start of the caster's owner's turn.
        var stealth = Effect<StealthEffect>("stealth", ("detectionRange", 2), ("durationDecrementEvents", new[] { DurationType.START_CASTER }));
        // Built separately and only handed to the trait below, whose Description reads this
        // effect's Description.
        var loners = Effect<HuntTheLonersEffect>("hunt_the_loners", ("isolationDistance", 2), ("percentageBonus", 0.3f));
        // Skill arguments are icon, cost, cooldown, then fields. For example, stealth costs 20
        // with cooldown 3, and its prefab is named "Nyx stealth".
        return Kit(c, Move(c, 1, 15), Attack<AttackSkill>(c, 7, DamageType.PHYSICAL, 1),
            Trait<ApplyEffectTrait>("hunt_the_loners", ("traitName", "Hunt the Loners"), ("effectPrefab", loners)),
            Skill<StealthSkill>(c, "stealth", 20, 3, ("stealthEffectPrefab", stealth)),
            Skill<FromTheShadowsSkill>(c, "from_the_shadows", 40, 3, ("damage", 12), ("damageType", DamageType.PHYSICAL),
                ("isolationDistance", 2), ("smokePrefab", Particles("smoke"))));
    }

    private static CharacterData Chase()
    {
        var c = Character("Chase", "A hunter. Chase shoots from afar, sets bear traps and sets the ground ablaze with flame arrows.", 25);
        // Wiring.Prefab returns the component, so .gameObject is taken wherever a field holds a
        // GameObject.
        var flame = Wiring.Prefab<FlameObject>("flame", ("effectDamage", 3f), ("effectDuration", 2)).gameObject;
        var hunter = Effect<HunterEffect>("hunter", ("damage", 2), ("damageType", DamageType.PHYSICAL));
        // Chase's attack reaches 3 fields, and the trap and the flame arrows also have range 3.
        return Kit(c, Move(c, 1, 20), Attack<AttackSkill>(c, 6, DamageType.PHYSICAL, 3),
            Trait<ApplyEffectTrait>("hunter", ("traitName", "Hunter"), ("effectPrefab", hunter)),
            Skill<TrapSkill>(c, "bear_trap", 20, 3, ("range", 3), ("trapPrefab", Wiring.Prefab<TrapObject>("trap").gameObject)),
            Skill<FlameArrowsSkill>(c, "flame_arrows", 30, 3, ("range", 3), ("fObjectPrefab", flame), ("onHitDamage", 3f)));
    }

    private static CharacterData Fia()
    {
        var c = Character("Fia", "A fire mage. Fia sets her enemies burning and calls meteors down on them, whoever else stands near.", 22);
        // Burning is given damage 3 and duration 2; ignite below applies it to an ENEMY within 3
        // fields.
        var burning = Effect<BurningEffect>("burning", ("damage", 3f), ("duration", 2));
        // Overheat holds a second effect prefab, a stunned status, in its effectPrefab field, with
        // hitsRequired 3.
        var overheat = Effect<OnHitEffectEveryFewHitsEffect>("overheat", ("hitsRequired", 3),
            ("effectPrefab", Effect<CustomStatusEffect>("stunned", ("status", CharacterStatus.STUNNED))));
        // The extra damagePerBurn field goes first in the list, and Attack appends damage, type
        // and range after it. Meteor is a delayed skill with delay 1.
        return Kit(c, Move(c, 1, 20), Attack<EngulfingFlamesSkill>(c, 6, DamageType.MAGICAL, 3, ("damagePerBurn", 2f)),
            Trait<ApplyEffectTrait>("overheat", ("traitName", "Overheat"), ("effectPrefab", overheat)),
            Skill<ApplyEffectSkill>(c, "ignite", 20, 2, ("skillName", "Ignite"), ("range", 3),
                ("targeting", ApplyEffectSkill.Targeting.ENEMY), ("effectPrefabs", new[] { burning })),
            Skill<MeteorSkill>(c, "meteor", 40, 4, ("delay", 1), ("range", 3), ("impactDamage", 12), ("neighbourDamage", 8), ("edgeDamage", 4)));
    }

    private static CharacterData Galen()
    {
        var c = Character("Galen", "A paladin who keeps his allies standing: he shields them from harm and heals those beside him.", 30);
        var protection = Effect<ProtectionEffect>("protection", ("protectionPercentage", 0.3f));
        var aura = Effect<HealAuraEffect>("healing_aura", ("healAmount", 3f));
        // Both skills target ALLY_OR_CASTER; the shield effect is built with no fields beyond its
        // icon.
        return Kit(c, Move(c, 1, 20), Attack<AttackSkill>(c, 7, DamageType.PHYSICAL, 1),
            Trait<ApplyEffectTrait>("healing_aura", ("traitName", "Healing Aura"), ("effectPrefab", aura)),
            Skill<ApplyEffectSkill>(c, "blessing", 20, 2, ("skillName", "Blessing"), ("range", 2),
                ("targeting", ApplyEffectSkill.Targeting.ALLY_OR_CASTER), ("effectPrefabs", new[] { protection })),
            Skill<ApplyEffectSkill>(c, "divine_shield", 30, 3, ("skillName", "Divine Shield"), ("range", 3),
                ("targeting", ApplyEffectSkill.Targeting.ALLY_OR_CASTER), ("effectPrefabs", new[] { Effect<OneHitShieldEffect>("one_hit_shield") })));
    }

    private static CharacterData Ogg()
    {
        var c = Character("Ogg", "A hulking brute. Ogg leaps into the fray, smashes enemies senseless and shrugs off whatever would hold him.", 35);
        // Ogg's move costs 25, and his trait carries a regeneration effect with regenRate 3.
        return Kit(c, Move(c, 1, 25), Attack<SmashSkill>(c, 8, DamageType.PHYSICAL, 1),
            Trait<ApplyEffectTrait>("thick_blood", ("traitName", "Thick Blood"), ("effectPrefab", Effect<RegenEffect>("regeneration", ("regenRate", 3f)))),
            Skill<BattleRageSkill>(c, "battle_rage", 20, 4),
            Skill<JumpStrikeSkill>(c, "jump_strike", 30, 3, ("range", 3), ("damage", 10)));
    }

    private static CharacterData Gunnar()
    {
        var c = Character("Gunnar", "A shield-bearing veteran. Gunnar holds the line, strikes whoever tries to slip past him and sends the rest running.", 32);
        // IntimidatingShoutSkill and RaiseShieldSkill take their effect as the component rather
        // than the GameObject, so GetComponent is called on the built prefab.
        return Kit(c, Move(c, 1, 25), Attack<AttackSkill>(c, 7, DamageType.PHYSICAL, 1),
            Trait<ApplyEffectTrait>("vigilant_defender", ("traitName", "Vigilant Defender"), ("effectPrefab", Effect<VigilantEffect>("vigilant_defender", ("damagePercentage", 0.5f)))),
            Skill<IntimidatingShoutSkill>(c, "intimidating_shout", 30, 4, ("effectPrefab", Effect<FearEffect>("terrified").GetComponent<FearEffect>()),
                ("damage", 3), ("damageType", DamageType.PHYSICAL)),
            Skill<RaiseShieldSkill>(c, "raise_shield", 20, 3, ("effectPrefab", Effect<RaisedShieldEffect>("raised_shield").GetComponent<RaisedShieldEffect>())));
    }

    private static CharacterData Dreadus()
    {
        var c = Character("Dreadus", "A frozen revenant. Dreadus chills his enemies to the bone and freezes whoever stands beside him.", 28, CharacterType.UNDEAD);
        // The trait's effect lists CHILLED and FROZEN, the first being the status that frostbite
        // applies.
        return Kit(c, Move(c, 1, 20), Attack<AttackSkill>(c, 6, DamageType.MAGICAL, 1),
            Trait<ApplyEffectTrait>("cold_blood", ("traitName", "Cold Blood"),
                ("effectPrefab", Effect<StatusImmunityEffect>("cold_blood", ("statuses", new[] { CharacterStatus.CHILLED, CharacterStatus.FROZEN })))),
            Skill<ApplyEffectSkill>(c, "frostbite", 20, 2, ("skillName", "Frostbite"), ("range", 3), ("targeting", ApplyEffectSkill.Targeting.ENEMY),
                ("effectPrefabs", new[] { Effect<CustomStatusEffect>("chilled", ("status", CharacterStatus.CHILLED)) })),
            Skill<FrostNovaSkill>(c, "frost_nova", 30, 3));
    }

    private static CharacterData Fisk()
    {
        var c = Character("Fisk", "A water mage. Fisk raises geysers and tsunamis that soak his enemies, and hits hardest when wet himself.", 22);
        // Geyser lands after a delay of 1. The wave's prefab goes in as the WaveObject component
        // itself, while the trap and rock prefabs go in as GameObjects.
        return Kit(c, Move(c, 1, 20), Attack<AttackSkill>(c, 6, DamageType.MAGICAL, 3),
            Trait<ApplyEffectTrait>("water_mage", ("traitName", "Water Mage"), ("effectPrefab", Effect<WaterMageEffect>("water_mage", ("percentageBonus", 0.25f)))),
            Skill<GeyserSkill>(c, "geyser", 30, 3, ("delay", 1), ("range", 3), ("damage", 8)),
            Skill<WaveSkill>(c, "tsunami", 40, 4, ("wavePrefab", Wiring.Prefab<WaveObject>("wave", ("damage", 6), ("distancePerTurn", 1)))));
    }

    private static CharacterData Amara()
    {
        var c = Character("Amara", "A time mage. Amara puts off the blows aimed at her, and buys her allies time and their skills back.", 24);
        // Delayed threat gets a delayedPercentage of 0.5 and buy time a healPercentage of 0.5;
        // rewind takes only a range.
        return Kit(c, Move(c, 1, 20), Attack<AttackSkill>(c, 5, DamageType.MAGICAL, 3),
            Trait<ApplyEffectTrait>("delayed_threat", ("traitName", "Delayed Threat"), ("effectPrefab", Effect<DelayedThreatEffect>("delayed_threat", ("delayedPercentage", 0.5f)))),
            Skill<RewindSkill>(c, "rewind", 30, 4, ("range", 3)),
            Skill<ApplyEffectSkill>(c, "buy_time", 20, 3, ("skillName", "Buy Time"), ("range", 3), ("targeting", ApplyEffectSkill.Targeting.ALLY_OR_CASTER),
                ("effectPrefabs", new[] { Effect<BuyingTimeEffect>("bought_time", ("healPercentage", 0.5f)) })));
    }

    private static CharacterData Kiri()
    {
        var c = Character("Kiri", "A nimble killer. Kiri vaults over obstacles, dashes unseen through the shadows and leaps on the wounded.", 22);
        // The same stealth setup as Nyx's, but a separate prefab, and the dash takes its
        // StealthEffect component instead of the GameObject.
        var stealth = Effect<StealthEffect>("stealth", ("detectionRange", 2), ("durationDecrementEvents", new[] { DurationType.START_CASTER }));
        return Kit(c, Move(c, 1, 15), Attack<AttackSkill>(c, 7, DamageType.PHYSICAL, 1), Trait<AgileTrait>("agility"),
            Skill<StealthDashSkill>(c, "shadow_dash", 20, 3, ("stealthEffectPrefab", stealth.GetComponent<StealthEffect>()), ("blackSmokePrefab", Particles("black_smoke"))),
            Skill<AssassinateSkill>(c, "assassinate", 40, 4));
    }

    private static CharacterData Brom()
    {
        var c = Character("Brom", "A stone shaper. Brom walls off the board with rocks while his golem fights at his side.", 30);
        // The rock goes into SpawnFieldObjectSkill's trapPrefab field, as Sylva's roots do.
        return Kit(c, Move(c, 1, 25), Attack<AttackSkill>(c, 6, DamageType.PHYSICAL, 1),
            Trait<ApplyEffectTrait>("golem_pal", ("traitName", "Golem Pal"), ("effectPrefab", Effect<SummonGuardianEffect>("golem_pal", ("resurrectionTurns", 3)))),
            Skill<GolemShockwaveSkill>(c, "golem_surprise", 30, 3),
            Skill<SpawnFieldObjectSkill>(c, "rock", 20, 2, ("range", 2), ("trapPrefab", Wiring.Prefab<IndestructableObstacleObject>("rock").gameObject)));
    }

    private static CharacterData Zahra()
    {
        var c = Character("Zahra", "A storm caller. Zahra flies over the board, throws lightning and whips up tornadoes and sand storms.", 22);
        // Flying sets the effect's method to STRAIGHT_LINE, unlike the CLASSIC measure that
        // MovementSkill itself returns.
        return Kit(c, Move(c, 1, 20), Attack<LightningSkill>(c, 6, DamageType.MAGICAL, 3),
            Trait<ApplyEffectTrait>("flying", ("traitName", "Flying"), ("effectPrefab", Effect<MovementUpgradeEffect>("flying", ("method", DistanceMeasureMethod.STRAIGHT_LINE)))),
            Skill<TornadoSkill>(c, "tornado", 30, 3, ("range", 3), ("damage", 5), ("damageType", DamageType.MAGICAL)),
            Skill<SandStormSkill>(c, "sand_storm", 40, 5));
    }

    private static CharacterData Sylva()
    {
        var c = Character("Sylva", "A druid of the thorns. Sylva roots her enemies to the ground and poisons them where they stand.", 26, CharacterType.PLANT);
        // A field object, not an effect: it carries the SNARED status and its own duration of 3.
        var roots = Wiring.Prefab<CustomStatusFieldObject>("roots", ("objectName", "Roots"), ("status", CharacterStatus.SNARED), ("duration", 3)).gameObject;
        return Kit(c, Move(c, 1, 20), Attack<GMSnareSkill>(c, 5, DamageType.MAGICAL, 3),
            Trait<ApplyEffectTrait>("stranglethorns", ("traitName", "Stranglethorns"), ("effectPrefab", Effect<StranglethornEffect>("stranglethorns"))),
            Skill<SpawnFieldObjectSkill>(c, "roots", 20, 2, ("range", 3), ("trapPrefab", roots)),
            Skill<ApplyEffectSkill>(c, "poison_spores", 30, 3, ("skillName", "Poison Spores"), ("range", 3), ("targeting", ApplyEffectSkill.Targeting.ENEMY),
                ("effectPrefabs", new[] { Effect<DoTEffect>("poisoned", ("effectName", "Poisoned"), ("damage", 3), ("damageType", DamageType.MAGICAL), ("duration", 3)) })));
    }

    private static CharacterData Nerys()
    {
        var c = Character("Nerys", "A water elemental. Nerys cools into ice or heats into steam, changing her body and her skills.", 26);
        // Nerys starts in the WATER state; chill down and warm up are her only skills beyond her
        // move and attack.
        return Kit(c, Move(c, 1, 20), Attack<AttackSkill>(c, 6, DamageType.MAGICAL, 2),
            Trait<ApplyEffectTrait>("water_elemental", ("traitName", "Water Elemental"),
                ("effectPrefab", Effect<WaterElementalEffect>("water_elemental", ("state", WaterElementalState.WATER)))),
            Skill<ChillDownSkill>(c, "chill_down", 20, 2),
            Skill<WarmUpSkill>(c, "warm_up", 20, 2));
    }

    /// <summary>The character's prefab with its health, texts and avatar; Kit adds its skills.</summary>
    private static CharacterData Character(string name, string description, float health, params CharacterType[] types)
    {
        // Expects a Health component on the prefab once CharacterData is added, since the next
        // line reads it.
        var character = Engine.Prefab(name).AddComponent<CharacterData>();
        // Health goes into the Health component's baseValue, not into CharacterData.
        Inspector.Set(character.GetComponent<Health>(), "baseValue", health);
        Inspector.Set(character, "charName", name);
        Inspector.Set(character, "description", description);
        Inspector.Set(character, "types", types);
        // Inspector.Set hands back its target, which is why its result can be returned directly.
        return Inspector.Set(character, "clientAvatarPrefab", Avatar(name));
    }

    private static CharacterData Kit(CharacterData character, Skill move, Skill attack, Trait trait, params Skill[] skills)
    {
        // Kit stores the GameObjects of the built prefabs, since those are what CharacterData's
        // prefab fields are given.
        Inspector.Set(character, "movementSkillPrefab", move.gameObject);
        Inspector.Set(character, "attackSkillPrefab", attack.gameObject);
        Inspector.Set(character, "traitPrefab", trait.gameObject);
        // The order of the skills in the call becomes the order of skillPrefabs.
        return Inspector.Set(character, "skillPrefabs", skills.Select(s => s.gameObject).ToArray());
    }

    /// <summary>The avatar: its texture child holds the sprite (blank) and the animator.</summary>
    private static GameObject Avatar(string name)
    {
        var avatar = Engine.Prefab(name + "Avatar");
        // Creates a "texture" child with a SpriteRenderer and an Animator, which the
        // CharacterAvatar below is pointed at.
        var texture = Wiring.Child(avatar.transform, "texture", typeof(SpriteRenderer), typeof(Animator));
        // The blank sprite is keyed by the lower-case name, e.g. "nyx".
        texture.GetComponent<SpriteRenderer>().sprite = Sprite.Blank(name.ToLower());
        avatar.AddComponent<CharacterControllableBehaviour>();
        avatar.AddComponent<MouseOverTargetableBehaviour>();
        Wiring.Fill(avatar.AddComponent<CharacterAvatar>(), ("texture", texture), ("animator", texture.GetComponent<Animator>()));
        return avatar;
    }

    /// <summary>A skill prefab of the caster, named after its icon; its cost is also the synced one the game reads.</summary>
    private static T Skill<T>(CharacterData caster, string icon, float cost, int cooldown, params (string field, object value)[] fields) where T : Skill
    {
        // The caller's fields come first, and cost, cooldown and icon are appended. For example,
        // Skill<MovementSkill>(nyx, "move", 15, 0, ("range", 1)) gives a prefab "Nyx move" with
        // range 1, cost 15 and cooldown 0.
        var skill = Wiring.Prefab<T>(caster.name + " " + icon, fields.Concat(new (string, object)[] { ("cost", cost), ("cooldown", cooldown), ("icon", Sprite.Blank(icon)) }).ToArray());
        // Cost is set twice: once in the serialized field above and once through this property,
        // the synced value the game reads.
        skill.Cost = cost;
        // Links the skill to its caster's object through the sync container.
        skill.GetComponent<SkillSyncVarContainer>().CasterGO = caster.gameObject;
        return skill;
    }

    private static Skill Move(CharacterData caster, int range, float cost)
    {
        // Moves never have a cooldown.
        return Skill<MovementSkill>(caster, "move", cost, 0, ("range", range));
    }

    private static Skill Attack<T>(CharacterData caster, int damage, DamageType type, int range, params (string field, object value)[] fields) where T : AttackSkill
    {
        // Every attack costs 30 with cooldown 0 and the "attack" icon; only damage, type, range
        // and the extra fields vary.
        return Skill<T>(caster, "attack", 30, 0, fields.Concat(new (string, object)[] { ("damage", damage), ("damageType", type), ("range", range) }).ToArray());
    }

    private static Trait Trait<T>(string icon, params (string field, object value)[] fields) where T : Trait
    {
        // Trait prefabs are named after their icon and, unlike skills, are not linked to a caster.
        return Wiring.Prefab<T>(icon, fields.Append(("icon", Sprite.Blank(icon))).ToArray());
    }

    private static GameObject Effect<T>(string icon, params (string field, object value)[] fields) where T : Effect
    {
        // Effects are returned as GameObjects, ready for the effectPrefab fields. The prefab name
        // is the icon, so a trait and its effect can share a name, as hunt_the_loners does.
        return Wiring.Prefab<T>(icon, fields.Append(("icon", Sprite.Blank(icon))).ToArray()).gameObject;
    }

    /// <summary>A prefab that plays particles, for skills that stop them after a frame.</summary>
    private static GameObject Particles(string name)
    {
        var particles = Engine.Prefab(name);
        // The particle system keeps its default settings.
        particles.AddComponent<ParticleSystem>();
        return particles;
    }
}
