/*
 * Builds the LevelIn table that the root scene passes to LevelInController. Each entry pairs an
 * id, name, weather and difficulty with an incident object, an optional cutscene and the backup
 * vehicle types that count as correct answers. Build first makes the incident objects under the
 * prefabs parent, then Level wraps each one with a LevelInfo that always names scene 3. Incidents
 * are shared, so level 0, level 6 and the three cutscene entries all point at the same CarIncident
 * Transform, and changing one incident changes every level that uses it.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The level table: ids 0-11 are played in the city (0-5 by day, 6-11 in the evening); 199 is the
/// first-start intro, 299 and 399 the closing cutscenes. Each incident stands ahead of the spawn
/// areas, so throttle alone reaches its checkpoint.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Scenes.BuildCity makes one LevelOut per id in this order, so a level added to Build but not
    /// here gets no LevelOut with its id.
    /// </summary>
    public static readonly int[] Ids = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 199, 299, 399 };

    /// <summary>The one level whose city output has no MoveTarget area.</summary>
    public const int NoMoveTargetLevel = 6;

    public static LevelIn[] Build(SpawnKeeper keeper, Transform prefabs, GameObject driver)
    {
        Transform car = CarIncident(prefabs, driver);
        Transform fire = Incident("FireIncident", prefabs, "Smoke comes from the kitchen window");
        // Both fire spots belong to the one fire incident shared by levels 1 and 7.
        FireSpot(fire, -3, 4);
        FireSpot(fire, 3, -2);
        Transform plane = Incident("PlaneIncident", prefabs, "The plane's front wheel is broken");
        Transform runaways = Incident("RunawayIncident", prefabs, "The shop window is smashed");
        Runner(runaways, 20);
        Runner(runaways, 28);
        Transform passengers = Incident("PassengerIncident", prefabs, "A crowd waits at the broken-down bus");

        // The trailing arguments are the correct answers: level 10 accepts two vehicle types, and
        // the cutscene entries pass none, so their correctAnswer is an empty array, not null.
        return new[]
        {
            Level(keeper, 0, "Stalled car", WeatherType.Clear, DifficultType.Easy, car, null, SpawnType.ManagerCar),
            Level(keeper, 1, "Kitchen fire", WeatherType.Rain, DifficultType.Easy, fire, null, SpawnType.FireCar),
            Level(keeper, 2, "Plane on the runway", WeatherType.Clear, DifficultType.Easy, plane, null, SpawnType.PlaneMover),
            Level(keeper, 3, "Runaways", WeatherType.Fog, DifficultType.Medium, runaways, null, SpawnType.SecurityCar),
            Level(keeper, 4, "Stranded passengers", WeatherType.Clear, DifficultType.Medium, passengers, null, SpawnType.PeopleMover),
            Level(keeper, 5, "Bus breakdown", WeatherType.Snow, DifficultType.Medium, passengers, null, SpawnType.Bus),
            Level(keeper, 6, "Car in the dark", WeatherType.Rain, DifficultType.Medium, car, null, SpawnType.ManagerCar),
            Level(keeper, 7, "Night fire", WeatherType.Fog, DifficultType.Hard, fire, null, SpawnType.FireCar),
            Level(keeper, 8, "Night landing", WeatherType.Rain, DifficultType.Hard, plane, null, SpawnType.PlaneMover),
            Level(keeper, 9, "Night thieves", WeatherType.Snow, DifficultType.Hard, runaways, null, SpawnType.SecurityCar),
            Level(keeper, 10, "Last tram", WeatherType.Clear, DifficultType.Hard, passengers, null, SpawnType.PeopleMover, SpawnType.Bus),
            Level(keeper, 11, "Night bus", WeatherType.Rain, DifficultType.Hard, passengers, null, SpawnType.Bus),
            Level(keeper, 199, "Intro", WeatherType.Clear, DifficultType.Easy, car, Cutscene("IntroCutscene", prefabs, 4)),
            Level(keeper, 299, "Evening end", WeatherType.Clear, DifficultType.Easy, car, Cutscene("EveningEndCutscene", prefabs, 3)),
            Level(keeper, 399, "Daytime end", WeatherType.Clear, DifficultType.Easy, car, Cutscene("DaytimeEndCutscene", prefabs, 3))
        };
    }

    static LevelIn Level(SpawnKeeper keeper, int id, string name, WeatherType weather, DifficultType difficult, Transform target, Transform cutscene, params SpawnType[] answers)
    {
        // Every entry shares the same SpawnKeeper, and scene is 3, the city, even for the cutscene
        // entries.
        return new LevelIn
        {
            info = new LevelInfo { id = id, name = name, scene = 3, weather = weather, difficult = difficult },
            spawnController = keeper,
            cutscene = cutscene,
            target = target,
            correctAnswer = answers
        };
    }

    static Transform Cutscene(string name, Transform prefabs, float seconds)
    {
        GameObject go = Obj(name, prefabs);
        // The duration is the given seconds: 4 for the intro and 3 for each closing scene.
        go.AddComponent<CinemaDirector.Cutscene>().duration = seconds;
        return go.transform;
    }

    /// <summary>An incident: a clue to investigate and the checkpoint the vehicles must reach.</summary>
    static Transform Incident(string name, Transform prefabs, string clue)
    {
        GameObject go = Obj(name, prefabs);
        go.AddComponent<NJGMapItem>();
        // The clue is a child prop at (-3, 0, 2), tagged "Clue", holding the clue text in
        // ClueInfo.description; Scenes.Checkpoint then adds the scoring trigger at the incident's
        // own position.
        GameObject clueObject = Prop("Clue", go.transform, -3, 0, 2);
        clueObject.tag = "Clue";
        clueObject.AddComponent<ClueInfo>().description = clue;
        Scenes.Checkpoint(go.transform);
        return go.transform;
    }

    /// <summary>A stalled car beside the road: the player can drive it away to the move target.</summary>
    static Transform CarIncident(Transform prefabs, GameObject driver)
    {
        Transform incident = Incident("CarIncident", prefabs, "The engine is flooded, but it will start");
        // Scenes.Vehicle sets the car up for external input through MobileControllerAdapter. The
        // next lines undo that: Truck and the adapter are disabled, CarDynamics switches to the
        // mobile controller, and a MobileCarController is added. The car gets no tools.
        Transform car = Scenes.Vehicle("StalledCar", incident, new Vector3(1, 0, 0), driver, null);
        car.GetComponent<Truck>().enabled = false;
        car.GetComponent<CarDynamics>().controller = CarDynamics.Controller.mobile;
        car.GetComponent<MobileControllerAdapter>().enabled = false;
        car.gameObject.AddComponent<MobileCarController>();
        return incident;
    }

    static void FireSpot(Transform incident, float x, float z)
    {
        GameObject go = Prop("Fire", incident, x, 0, z);
        // Each fire gets a Flame prop as its child, assigned as its flame.
        go.AddComponent<Fire>().flame = Prop("Flame", go.transform);
    }

    static void Runner(Transform incident, float z)
    {
        // A 0.6 by 1.8 by 0.6 box scored as a Pedestrian worth 10 points; PedestrianAI and AstarAI
        // are added but start disabled.
        GameObject go = Box("Runner", incident, new Vector3(1, 0, z), new Vector3(0.6f, 1.8f, 0.6f));
        var runner = go.AddComponent<AverageDestruction>();
        runner.type = ScoringObjectType.Pedestrian;
        runner.points = 10;
        go.AddComponent<PedestrianAI>().enabled = false;
        go.AddComponent<AstarAI>().enabled = false;
    }
}
