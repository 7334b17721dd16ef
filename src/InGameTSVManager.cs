/*
 * Loads the cars_camera and stage_objectives tables once in Awake and answers lookups from them,
 * parsing the wanted column again on every call. Rows are found by their first column, a car ID or
 * a stage ID, and stage rows can also be matched on their second column. Remote config text can
 * replace the three rubber-banding stage values.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads the game's tab-separated tables from Resources: the camera's tuning per car and the
/// objectives per stage.
/// </summary>
public class InGameTSVManager : MonoBehaviour
{
    public static InGameTSVManager instance;

    /// <summary>
    /// Stays at three zeros until LoadRubberBandingDataFirebase accepts a value.
    /// </summary>
    public float[] rubberBandingStages = new float[3];

    private List<string[]> cars;
    private List<string[]> stages;

    void Awake()
    {
        instance = this;
        cars = Read("cars_camera");
        stages = Read("stage_objectives");
    }

    // Skips the first line, which names the columns.
    public static List<string[]> Read(string path)
    {
        var rows = new List<string[]>();
        // Text is split on '\n' only; the '\r' of Windows line ends is trimmed per row below, and
        // whitespace-only lines are dropped.
        var lines = Resources.Load<TextAsset>(path).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
                rows.Add(lines[i].TrimEnd('\r').Split('\t'));
        }
        return rows;
    }

    static float ToFloat(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    string[] Car(int carID)
    {
        return cars.Find(row => int.Parse(row[0]) == carID);
    }

    string[] Stage(int id, int stageID)
    {
        // A negative id matches on stage ID alone; a stage or car missing from its table gives
        // null, and the accessor's indexing then throws.
        return stages.Find(row => int.Parse(row[0]) == stageID && (id < 0 || int.Parse(row[1]) == id));
    }

    public float CameraMaxAngle(int carID)
    {
        return ToFloat(Car(carID)[1]);
    }

    public float CameraTurnMove(int carID)
    {
        return ToFloat(Car(carID)[2]);
    }

    public float CameraAccelerationMove(int carID)
    {
        return ToFloat(Car(carID)[3]);
    }

    public float CameraBrakingMove(int carID)
    {
        return ToFloat(Car(carID)[4]);
    }

    public int GetObjectiv(int stageID)
    {
        // Returns column 1 of the first row for the stage, the same column a non-negative id is
        // matched against.
        return int.Parse(Stage(-1, stageID)[1]);
    }

    public int GetObjectivesType(int id, int stageID)
    {
        return int.Parse(Stage(id, stageID)[2]);
    }

    public int GetNearMissCount(int id, int stageID)
    {
        return int.Parse(Stage(id, stageID)[3]);
    }

    /// <summary>
    /// Takes the three rubber-banding stages from "a;b;c"; other text keeps the current ones.
    /// </summary>
    public void LoadRubberBandingDataFirebase(string data)
    {
        var values = data.Split(';');
        if (values.Length != 3)
            return;
        for (int i = 0; i < 3; i++)
            float.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out rubberBandingStages[i]);
    }
}
