/*
 * Drives each fight through its buttons and timers, then checks the stats and texts it leaves. A
 * test starts a scene with Host.Start and adjusts stats, either on the component found by name or
 * through SetStats and Stat by field name. It then feeds Play steps such as "click btnAction" and
 * "wait 2.1", and reads results through On, Text and GameObject.Find. A dodge of 99 or 100 is used
 * to make attacks miss and 0 to make them land. Each wait is the fight's reply delay of 2 or 5
 * seconds plus a tenth, so that the enemy's turn has run.
 */
using UnityEngine;
using Xunit;
using static Playing;

/// <summary>The fights, on the example's stats: the Ice King has 800 HP, 0 MP, 50 attack and 10 defense, the
/// Lich King 600 HP and 30 defense.</summary>
public class FightTests
{
    [Theory]
    [InlineData("TurnedBasedCombat", "2.1", "Lich King", "FIGHT1")]
    [InlineData("FIGHT1", "5.1", "Big Black Dude", "Boss1_FattyDeath")]
    [InlineData("FIGHT2", "5.1", "Hitman ", "Boss1_HitmanDeath")]
    [InlineData("FIGHT3", "2.1", "Harpy", "Boss2_HarpyDeath")]
    [InlineData("FIGHT4", "2.1", "Dragonoid", "FinalFight_Dragonlord_Death")]
    [InlineData("FIGHT5", "5.1", "Boarman", "Forest_ORC_DEFEAT")]
    [InlineData("FIGHT6", "2.1", "Caco Demon's", "Cave_CACODEATH")]
    public void A_win_shows_Next_which_loads_the_next_scene(string fight, string delay, string enemy, string next)
    {
        Host.Start(fight);
        // dHP 1 with no dodge makes the first hit win. The buttons vanish at once, and the result
        // text only appears after the delay.
        SetStats(fight, ("dHP", 1), ("dDodge", 0));
        Play("click btnAction");
        Assert.False(On("btnAction"));
        Assert.False(On("btnFireMagic"));
        Assert.False(On("btnMpPotion"));
        Play("wait " + delay);
        Assert.Equal(enemy + " is defeated.", Text("txtAction"));
        Assert.False(On("btnAction"));
        Assert.False(On("btnGrassMagic"));
        Play("click btnNextScene");
        Assert.Equal(next, Scene);
    }

    [Fact]
    public void An_attack_deals_attack_plus_weapon_minus_defense_a_critical_triples_it_and_it_can_miss()
    {
        Host.Start("TurnedBasedCombat");
        var fight = Find<TurnedBasedCombat>("TurnedBasedCombat");
        (fight.dHP, fight.dDodge, fight.kCrit, fight.kDodge) = (5000, 0, 0, 99);
        // With kCrit 0 and dDodge 0 the hit is plain: 50 attack + 100 from the starting weapon -
        // 30 defense = 120.
        Play("click btnAction");
        Assert.Equal(5000 - 120, fight.dHP);
        // The Spear raises the weapon part to 110, so the hit is 50 + 110 - 30 = 130.
        Play("wait 2.1", "click btnSpear", "click btnAction");
        Assert.Equal("Selected weapon: Spear", Text("txtSelectWeapon"));
        Assert.Equal(4880 - 130, fight.dHP);
        fight.kCrit = 99;
        // kCrit 99 makes this a critical: 130 * 3 = 390, which leaves 4750 - 390 = 4360.
        Play("wait 2.1", "click btnAction");
        Assert.Equal(4750 - 130 * 3, fight.dHP);
        // dDodge 99 makes the hero miss, so dHP stays at 4360.
        fight.dDodge = 99;
        Play("wait 2.1", "click btnAction");
        Assert.Equal(4360, fight.dHP);
        Assert.Equal("Ice King misses his attack.", Text("txtAction"));
    }

    [Fact]
    public void Each_potion_and_the_smoke_bomb_work_once_and_take_their_button_away()
    {
        Host.Start("TurnedBasedCombat");
        var fight = Find<TurnedBasedCombat>("TurnedBasedCombat");
        fight.kDodge = 99;
        // 800 + 200 = 1000 HP. Then MP goes from 0 to 10 and attack from 50 to 150.
        Play("click btnHpPotion");
        Assert.Equal(1000, fight.kHP);
        Play("wait 2.1", "click btnMpPotion");
        Assert.Equal(10, fight.kMP);
        Play("wait 2.1", "click btnAtkPotion");
        Assert.Equal(150, fight.kAtk);
        Play("wait 2.1", "click btnSmokeBomb");
        Assert.Equal("Ice King uses a Smoke Bomb, reducing the Lich King's accuracy!", Text("txtAction"));
        // Each used item's button is no longer found, and the four uses count as four turns.
        foreach (var button in new[] { "btnHpPotion", "btnMpPotion", "btnAtkPotion", "btnSmokeBomb" }) Assert.Null(GameObject.Find(button));
        Assert.Equal("Ice King's energy is piling up.... \nTurns taken: 4", Text("txtTurns"));
    }

    [Theory]
    [InlineData("TurnedBasedCombat", "Ice King uses an Attack potion and gains 100 attack.")]
    [InlineData("FIGHT1", "Pedro uses an Attack potion and gains 100 attack.")]
    [InlineData("FIGHT2", "Pedro uses an Attack potion and gains 100 attack.")]
    public void The_attack_potion_tells_the_100_it_adds(string fight, string text)
    {
        Host.Start(fight);
        // Read before the click, so the check holds for each fight's own base attack.
        int attack = Stat(fight, "kAtk");
        Play("click btnAtkPotion");
        Assert.Equal(attack + 100, Stat(fight, "kAtk"));
        Assert.Equal(text, Text("txtAction"));
    }

    [Fact]
    public void Magic_costs_MP_and_without_it_is_refused_but_still_passes_the_turn()
    {
        Host.Start("TurnedBasedCombat");
        var fight = Find<TurnedBasedCombat>("TurnedBasedCombat");
        (fight.kMP, fight.kDodge) = (3, 99);
        // Fire takes the Lich King from 600 to 300, grass heals the hero from 800 to 900, and
        // water lifts defense from 10 to 110. Each costs 1 MP, so 3 MP runs out exactly.
        Play("click btnFireMagic");
        Assert.Equal(300, fight.dHP);
        Play("wait 2.1", "click btnGrassMagic");
        Assert.Equal(900, fight.kHP);
        Play("wait 2.1", "click btnWaterMagic");
        Assert.Equal(110, fight.kDef);
        Assert.Equal(0, fight.kMP);
        // The fourth spell is refused, yet the turn count still reaches 4 and the enemy still
        // answers after the delay.
        Play("wait 2.1", "click btnFireMagic");
        Assert.Equal("Not enough MP to cast the selected magic.", Text("txtAction"));
        Assert.Equal(300, fight.dHP);
        Assert.EndsWith("Turns taken: 4", Text("txtTurns"));
        Play("wait 2.1");
        Assert.Equal("Lich King's misses his attack.", Text("txtAction"));
    }

    [Fact]
    public void The_special_skill_comes_after_10_turns_works_once_and_the_enemy_still_replies()
    {
        Host.Start("TurnedBasedCombat");
        var fight = Find<TurnedBasedCombat>("TurnedBasedCombat");
        (fight.kDodge, fight.dHP) = (99, 1500);
        // kMP is 0 in this fight, so every fire spell is refused and only passes a turn. dHP
        // therefore stays 1500 until the skill.
        for (int turn = 0; turn < 10; turn++) Play("click btnFireMagic", "wait 2.1");
        // Ten turns are not yet enough; the skill button appears after the eleventh.
        Assert.Null(GameObject.Find("btnSpecialSkill"));
        Play("click btnFireMagic", "wait 2.1", "click btnSpecialSkill");
        // The skill deals 1500 - 500 = 1000.
        Assert.Equal(500, fight.dHP);
        Assert.False(On("btnAction"));
        Play("wait 2.1");
        Assert.Equal("Lich King's misses his attack.", Text("txtAction"));
        Assert.True(On("btnAction"));
        Assert.True(On("btnHpPotion"));
        Assert.True(On("btnWaterMagic"));
        // A second click changes nothing, so dHP stays 500.
        Play("click btnSpecialSkill", "wait 2.1");
        Assert.Equal(500, fight.dHP);
    }

    [Theory]
    [InlineData("TurnedBasedCombat", "2.1", "Lich King", 1000, 800)]
    [InlineData("FIGHT1", "5.1", "Big Black Dude", 1000, 600)]
    [InlineData("FIGHT2", "5.1", "Hitman ", 1000, 600)]
    [InlineData("FIGHT3", "2.1", "Harpy", 1000, 1)]
    [InlineData("FIGHT4", "2.1", "Dragonoid", 2000, 1)]
    [InlineData("FIGHT5", "5.1", "Boarman", 1000, 600)]
    [InlineData("FIGHT6", "2.1", "Caco Demon's", 1000, 1)]
    public void A_kill_with_the_special_skill_is_answered_with_the_win(string fight, string delay, string enemy, int power, int hp)
    {
        Host.Start(fight);
        // dHP equals the skill's damage, 1000 (2000 in FIGHT4), so the skill leaves exactly 0. kMP
        // 0 keeps the fire spells from dealing damage, and kDodge 100 keeps the hero untouched.
        // The hp column is the hero's HP after the skill: the starting HP in four fights, and 1 in
        // FIGHT3, FIGHT4 and FIGHT6.
        SetStats(fight, ("kMP", 0), ("kDodge", 100), ("dHP", power));
        for (int turn = 0; turn < 11; turn++) Play("click btnFireMagic", "wait " + delay);
        Play("click btnSpecialSkill");
        Assert.Equal(hp, Stat(fight, "kHP"));
        Assert.Equal(0, Stat(fight, "dHP"));
        Play("wait " + delay);
        Assert.Equal(enemy + " is defeated.", Text("txtAction"));
        Assert.True(GameObject.Find("btnNextScene") != null);
    }

    [Theory]
    [InlineData("TurnedBasedCombat", 2)]
    [InlineData("FIGHT1", 5)]
    [InlineData("FIGHT2", 5)]
    [InlineData("FIGHT3", 2)]
    [InlineData("FIGHT4", 2)]
    [InlineData("FIGHT5", 5)]
    [InlineData("FIGHT6", 2)]
    public void The_enemy_replies_after_its_delay_and_the_heros_dodge_decides_a_miss(string fight, int delay)
    {
        Host.Start(fight);
        SetStats(fight, ("kMP", 0), ("kDodge", 99), ("dDodge", 0));
        // For a 2-second delay this waits 1.9 s, for 5 it waits 4.9 s, so the hero's refusal text
        // is still shown. Another 0.2 s passes the delay and the enemy's miss appears.
        Play("click btnFireMagic", $"wait {delay - 1}.9");
        Assert.Equal("Not enough MP to cast the selected magic.", Text("txtAction"));
        Play("wait 0.2");
        Assert.Contains("miss", Text("txtAction"));
        // With the dodges swapped, the enemy's reply lands and its text mentions no miss.
        SetStats(fight, ("kDodge", 0), ("dDodge", 99));
        Play("click btnFireMagic", $"wait {delay}.1");
        Assert.DoesNotContain("miss", Text("txtAction"));
        Assert.DoesNotContain("Not enough MP", Text("txtAction"));
    }

    [Fact]
    public void A_loss_shows_Try_again_which_reloads_the_fight_with_fresh_stats()
    {
        Host.Start("TurnedBasedCombat");
        var fight = Find<TurnedBasedCombat>("TurnedBasedCombat");
        (fight.kDodge, fight.dSkill, fight.dDodge) = (0, 99, 99);
        // dDodge 99 makes the hero's attack miss, and dSkill 99 has the enemy cast its DEATH
        // spell, which takes kHP to 0.
        Play("click btnAction", "wait 2.1");
        Assert.Equal("Lich King casts DEATH spell.", Text("txtAction"));
        Assert.Equal(0, fight.kHP);
        Assert.False(On("btnAction"));
        Assert.False(On("btnHpPotion"));
        Assert.False(On("btnGrassMagic"));
        Assert.Null(GameObject.Find("btnNextScene"));
        Play("click btnTryAgain");
        // Try again gives a different fight instance with the scene's starting 800 HP.
        var again = Find<TurnedBasedCombat>("TurnedBasedCombat");
        Assert.NotSame(fight, again);
        Assert.Equal(800, again.kHP);
        Assert.Equal("HP: 800", Text("txtKnightHP"));
        Assert.True(On("btnAction"));
        Assert.Null(GameObject.Find("btnTryAgain"));
    }

    [Theory]
    [InlineData("TurnedBasedCombat", "2.1")]
    [InlineData("FIGHT1", "5.1")]
    [InlineData("FIGHT2", "5.1")]
    [InlineData("FIGHT5", "5.1")]
    public void Defense_above_the_enemys_attack_stops_its_hits_at_0(string fight, string delay)
    {
        Host.Start(fight);
        // kDef 1000 exceeds every enemy attack here, so a hit deals 0 and kHP does not change.
        SetStats(fight, ("kMP", 0), ("kDodge", 0), ("kDef", 1000), ("dSkill", 0));
        int hp = Stat(fight, "kHP");
        Play("click btnFireMagic", "wait " + delay);
        Assert.Contains("dealing 0 damage", Text("txtAction"));
        Assert.Equal(hp, Stat(fight, "kHP"));
        // Only the FIGHT scenes go on to the critical-hit check.
        if (fight == "TurnedBasedCombat") return;
        SetStats(fight, ("dSkill", 99));
        // dSkill 99, with move rolls above 69, brings the enemy's critical, which must also stop
        // at 0.
        Rolls(100, hit => true, move => move > 69);
        Play("click btnFireMagic", "wait " + delay);
        Assert.Contains("critical 0 damage", Text("txtAction"));
        Assert.Equal(hp, Stat(fight, "kHP"));
    }

    [Theory]
    [InlineData("FIGHT3", 250, 550, 150)]
    [InlineData("FIGHT4", 500, 3000, 200)]
    [InlineData("FIGHT6", 250, 550, 150)]
    public void Below_its_rage_threshold_the_enemy_heals_and_hits_harder(string fight, int hp, int raged, int gain)
    {
        Host.Start(fight);
        // These HP values are below the threshold. FIGHT3 and FIGHT6 heal from 250 to 550 and gain
        // 150 attack; FIGHT4 heals from 500 to 3000 and gains 200.
        SetStats(fight, ("kMP", 0), ("kDodge", 99), ("dHP", hp));
        int attack = Stat(fight, "dAtk");
        // Scenes.Fight leaves txtEnemy inactive, so it is not found before the rage.
        Assert.Null(GameObject.Find("txtEnemy"));
        Play("click btnFireMagic", "wait 2.1");
        Assert.Equal(raged, Stat(fight, "dHP"));
        Assert.Equal(attack + gain, Stat(fight, "dAtk"));
        Assert.NotEqual("", Text("txtEnemy"));
    }

    [Theory]
    [InlineData("FIGHT3", 400)]
    [InlineData("FIGHT4", 500)]
    [InlineData("FIGHT6", 400)]
    public void The_enemy_claws_twice_through_the_heros_defense_casts_while_it_has_MP_and_else_leaves_the_hero_1_HP(string fight, int magic)
    {
        Host.Start(fight);
        SetStats(fight, ("kMP", 0), ("kDodge", 0), ("kHP", 5000));
        // A claw does dAtk - kDef: 100 - 50 = 50 in FIGHT3, so two claws take 100. In FIGHT4 it is
        // 300 - 50 = 250, so two take 500.
        int attack = Stat(fight, "dAtk") - Stat(fight, "kDef"), mp = Stat(fight, "dMP");
        Rolls(101, hit => true, move => move <= 50);
        Play("click btnFireMagic", "wait 2.1");
        Assert.Equal(5000 - 2 * attack, Stat(fight, "kHP"));
        Assert.Contains($"dealing {2 * attack} damage", Text("txtAction"));
        // Move rolls from 51 to 80 choose the spell, which costs the hero the magic column and the
        // enemy one MP.
        Rolls(101, hit => true, move => move > 50 && move <= 80);
        Play("click btnFireMagic", "wait 2.1");
        Assert.Equal(5000 - 2 * attack - magic, Stat(fight, "kHP"));
        Assert.Equal(mp - 1, Stat(fight, "dMP"));
        // With no MP left, the same roll leaves the hero at 1 HP.
        SetStats(fight, ("dMP", 0));
        Rolls(101, hit => true, move => move > 50 && move <= 80);
        Play("click btnFireMagic", "wait 2.1");
        Assert.Equal(1, Stat(fight, "kHP"));
    }

    [Fact]
    public void In_the_Dragonoid_fight_a_spell_needs_its_whole_MP_cost()
    {
        Host.Start("FIGHT4");
        var fight = Find<FIGHT4>("FIGHT4");
        (fight.kMP, fight.kDodge, fight.dMP, fight.kHP) = (2, 0, 1, 5000);
        // kMP 2 is short of the water spell's cost of 3, so the spell is refused and the 2 MP are
        // kept. With dMP 1, the enemy's 81..90 roll leaves the hero at 1 HP and spends no MP.
        Rolls(101, hit => true, move => move > 80 && move <= 90);
        Play("click btnWaterMagic");
        Assert.Equal("Not enough MP to cast the selected magic.", Text("txtAction"));
        Assert.Equal(2, fight.kMP);
        Play("wait 2.1");
        Assert.Equal(1, fight.kHP);
        Assert.Equal(1, fight.dMP);
        (fight.kMP, fight.dMP, fight.kHP) = (3, 2, 5000);
        // With 3 MP the spell goes through: MP drops from 3 to 0 and defense rises from 50 to 150.
        // With dMP 2, the same roll costs the hero 400 HP and the enemy both its MP.
        Rolls(101, hit => true, move => move > 80 && move <= 90);
        Play("click btnWaterMagic");
        Assert.Equal(0, fight.kMP);
        Assert.Equal(150, fight.kDef);
        Play("wait 2.1");
        Assert.Equal(4600, fight.kHP);
        Assert.Equal(0, fight.dMP);
    }

    [Fact]
    public void RealTime_attacks_then_waits_its_cooldown_the_enemy_attacks_by_itself_and_0_HP_ends_it()
    {
        Host.Start("RealTime");
        var fight = Find<RealTime>("RealTime");
        (fight.kDodge, fight.dSkill, fight.dDodge, fight.kCrit) = (0, 0, 0, 0);
        int hp = fight.kHP;
        // The enemy acts by itself: after 2.1 s it has dealt 5. The hero's hit then takes the
        // enemy from 100 to 88, and btnAction stays off through 1.9 s and is back by 2.1 s.
        Play("wait 2.1");
        Assert.Equal(hp - 5, fight.kHP);
        Play("click btnAction");
        Assert.Equal(100 - 12, fight.dHP);
        Assert.False(On("btnAction"));
        Play("wait 1.9");
        Assert.False(On("btnAction"));
        Play("wait 0.2");
        Assert.True(On("btnAction"));
        // At 12 HP one hit ends the fight. btnAction then stays off, and 4 more seconds cost the
        // hero nothing.
        fight.dHP = 12;
        Play("click btnAction", "wait 2.1");
        Assert.Equal(0, fight.dHP);
        Assert.False(On("btnAction"));
        hp = fight.kHP;
        Play("wait 4");
        Assert.Equal(hp, fight.kHP);
    }
}
