using System;
using System.Linq;
using Assets.Code.GGJ2017.Effects;
using Assets.Code.GGJ2017.Entities;
using Assets.Code.GGJ2017.Models;
using JalneRel;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the scene, then reads commands from standard input, one a line: press KEY, release KEY,
/// frames N, status. Debug.Log lines go to standard output.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "data") { DataExample.Run(); return; }
        var scene = GameScene.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "press": Input.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "release": Input.Release(Enum.Parse<KeyCode>(words[1])); break;
                case "frames": Engine.Frames(int.Parse(words[1])); break;
                case "status": Console.WriteLine(Status(scene)); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
    }

    public static string Status(GameScene scene)
    {
        var monster = scene.Monster.transform.position;
        var pending = scene.Resolve<IImpulseSourceModel>().PendingImpulse.Value;
        var target = scene.Resolve<IImpulseTargetModel>().Target.Value;
        var heights = scene.Buildings().Select(b => b.transform.position.y.ToString("0.00"));
        return $"frame {Time.frameCount} state {scene.Resolve<GameStateModel>().State.Value}"
            + $" points {scene.Resolve<IPointsModel>().Points.Value} time {scene.Resolve<ITimerModel>().TimeRemaining.Value:0.00}"
            + $" monster ({monster.x:0.00}, {monster.y:0.00}) {scene.Resolve<IGodzillaStateModel>().State.Value}"
            + $" impulse {(pending.HasValue ? pending.Value.Magnitude.ToString("0.0") : "-")}"
            + $" target {(target == null ? "-" : ((Component)target).transform.position.x.ToString("0.0"))}"
            + $" buildings [{string.Join(" ", heights)}]"
            + $" airplanes {Object.FindObjectsOfType<AirplaneEntity>().Length} clouds {Object.FindObjectsOfType<CloudEntity>().Length}"
            + $" explosions {Object.FindObjectsOfType<ExplodingAirplaneEffect>().Length}"
            + $" camera ({scene.Camera.transform.position.x:0.00}, {scene.Camera.transform.position.y:0.00})";
    }
}
