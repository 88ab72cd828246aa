/*
 * Checks shooting, projectile lifetime, enemy contact damage, and entity damage, invincibility and
 * death by placing objects, aiming the mouse and stepping frames. Projectile looks up the spawned
 * shot by its clone name, so a null result means the shot is gone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    static GameObject Projectile() => Play.Find("Projectile(Clone)");

    [Fact]
    public void ShootsTheEnemyThatComesInRange()
    {
        Play.Start();
        var enemy = Play.Get<EnemyEntity>("Enemy");
        Play.Get<CheckpointHandler>("Checkpoints").TeleportToCheckpoint(1);
        var shootPoint = Play.Find("ShootPoint").transform.position;
        // Advances one frame at a time, for up to 300 frames, aiming at the enemy until the first
        // shot spawns.
        for (int i = 0; i < 300 && Projectile() == null; i++) Play.Frames(1, Play.Mouse(enemy.transform.position));
        Assert.Equal(shootPoint.x, Projectile().transform.position.x, 0);
        Assert.Equal(Play.Find("Crosshair").transform.position.x, enemy.transform.position.x, 1);
        Play.Frames(30);
        // One shot takes the enemy from 20 to 10; the 15-damage hit that leaves 5 below shows the
        // start is 20.
        Assert.Equal(10f, enemy.CurrentHealth);
        Assert.Null(Projectile());
    }

    [Fact]
    public void ShooterRules()
    {
        Play.Start();
        var shooter = Play.Get<Shooter>("Player");
        // Aiming at the player's own position gives a zero target direction.
        Play.Frames(2, Play.Mouse(Play.Find("Player").transform.position));
        Play.Take();
        shooter.Shoot();
        Assert.Contains("Warning: [Shooter] Cannot shoot - Target direction is zero!", Play.Take());
        Assert.Null(Projectile());

        // A shot that touches nothing is gone after its lifetime of 5 seconds.
        Play.Get<CheckpointHandler>("Checkpoints").TeleportToCheckpoint(1);
        Play.Find("Enemy").transform.position = new Vector3(-6, 3);
        Play.Frames(2, Play.Mouse(new Vector3(7, -0.5f)));
        shooter.Shoot();
        // 295 frames is just under the 5 seconds and 305 just over, which puts a frame near 1/60
        // s.
        Play.Frames(295);
        Assert.NotNull(Projectile());
        Play.Frames(10);
        Assert.Null(Projectile());

        // A Shooter on a bare object lacks its references and logs an error on its next frame.
        new GameObject("Broken").AddComponent<Shooter>();
        Play.Frames(1);
        Assert.Contains("Error: MissingReferenceException", Play.Take());
    }

    [Fact]
    public void EnemyDealsContactDamageOncePerAttackSpeed()
    {
        Play.Start();
        var player = Play.Get<PlayerEntity>("Player");
        var enemy = Play.Find("Enemy").transform;
        enemy.position = player.transform.position + new Vector3(0.7f, 0);
        Play.Frames(2);
        Assert.Equal(90f, player.CurrentHealth);

        // Leaving and touching again within attackSpeed deals nothing; after it, the next touch hurts.
        var away = player.transform.position + new Vector3(4, 0);
        enemy.position = away;
        Play.Frames(2);
        enemy.position = player.transform.position + new Vector3(0.7f, 0);
        // This second touch comes about 4 frames after the first, within attackSpeed, so it does
        // no damage; the third comes about 46 frames later and takes another 10.
        Play.Frames(2);
        Assert.Equal(90f, player.CurrentHealth);
        enemy.position = away;
        Play.Frames(40);
        enemy.position = player.transform.position + new Vector3(0.7f, 0);
        Play.Frames(2);
        Assert.Equal(80f, player.CurrentHealth);
    }

    [Fact]
    public void EntityTakesDamageWithInvincibilityAndDies()
    {
        Play.Start();
        var enemy = Play.Get<EnemyEntity>("Enemy");
        var events = new List<string>();
        enemy.OnDamage += h => events.Add("damage " + h);
        enemy.OnDeath += () => events.Add("death");
        enemy.TakeDamage(15);
        enemy.TakeDamage(15);
        // The second hit arrives at once, during invincibility, and is ignored.
        Assert.Equal(new[] { "damage 5" }, events);
        Play.Frames(3);
        enemy.TakeDamage(15);
        // Health is clamped at zero: 5 minus 15 is reported as 0, and then death fires.
        Assert.Equal(new[] { "damage 5", "damage 0", "death" }, events);
        // Unity overloads ==, so a destroyed object compares equal to null.
        Assert.True(enemy == null);
        Assert.Null(Play.Find("Enemy"));
    }
}
