/*
 * Records a car's path as snapshots of position, Euler rotation and race timer value, adding one
 * only when the car has turned or changed height enough since the last qualifying snapshot. The
 * component's enabled flag gates LateUpdate, so StartRecording and StopRecording switch sampling
 * on and off. SaveSnapshotsToFile writes the list once as text lines in a per-track folder, naming
 * the file from a per-car-type counter; the string constructor parses the same line format back.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;

public class Recorder : MonoBehaviour 
{
	Transform tf;

	/// <summary>
	/// Each baseline moves only when its own test triggers a snapshot, so height is compared
	/// against the last height-triggered snapshot or the start.
	/// </summary>
	Quaternion lastSnapshotRotation;
    float lastSnapshotHeight;

    [Serializable]
    public struct Snapshot
    {
        public Vector3 position, rotation;
        public float time;

        public Snapshot(Vector3 position, Vector3 rotation, float time)
        {
            this.position = position;
            this.rotation = rotation;
            this.time = time;
        }

        /// <summary>
        /// Expects "x,y,z x,y,z t" in invariant culture; missing parts throw an index error and bad
        /// numbers throw FormatException.
        /// </summary>
        public Snapshot(string snapshotString)
        {
            var cultureInfo = CultureInfo.InvariantCulture;
            string[] all = snapshotString.Split(' ');
            string[] pos = all[0].Split(',');
            position = new Vector3(
                float.Parse(pos[0], cultureInfo),
                float.Parse(pos[1], cultureInfo),
                float.Parse(pos[2], cultureInfo));
            string[] rot = all[1].Split(',');
            rotation = new Vector3(
                float.Parse(rot[0], cultureInfo),
                float.Parse(rot[1], cultureInfo),
                float.Parse(rot[2], cultureInfo));
            time = float.Parse(all[2], cultureInfo);
        }

        /// <summary>
        /// Position keeps two decimals, rotation one and time three, for example "1.23,0.50,-4.00
        /// 0.0,90.0,0.0 12.345", so a save and reload loses precision.
        /// </summary>
        public StringBuilder AppendTo(StringBuilder builder)
        {
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.00},{1:0.00},{2:0.00} ", position.x, position.y, position.z);
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.0},{1:0.0},{2:0.0} ", rotation.x, rotation.y, rotation.z);
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.000}", time);
            builder.Append('\n');

            return builder;
        }
    }

    public float angleDiffForSnapshot = 3;
    public float heightDiffForSnapshot = 0.1f;
    List<Snapshot> snapshots = new List<Snapshot>(1000);
    StringBuilder stringBuilder = new StringBuilder();
	public bool recordOnAwake = false;
	public bool wasSaved;
	public bool isRecording;

	void Awake () 
	{
		tf = transform;

		// Disabling the component keeps LateUpdate from sampling until StartRecording.
		if(recordOnAwake)
			StartRecording();
		else
			enabled = false;
	}

    public void StartRecording()
    {
        MakeSnapshot();
        lastSnapshotRotation = tf.rotation;
        lastSnapshotHeight = tf.position.y;
        enabled = true;
    }

    public void StopRecording()
    {
        enabled = false;

    }

    void LateUpdate () 
    {
        Quaternion rot = tf.rotation;
		
        // The angle is in degrees from 0 to 180; with the default of 3, any turn of 3 degrees or
        // more is recorded.
        float angleDiff = Quaternion.Angle(lastSnapshotRotation, rot);
        if(angleDiff >= angleDiffForSnapshot)
        {
            lastSnapshotRotation = rot;
            MakeSnapshot();
        }
        else
        {
            float deltaY = tf.position.y - lastSnapshotHeight;

            // Example: with a baseline of 2.0 and the default 0.1, a height of 2.15 gives a delta
            // of 0.15 and is recorded.
            if(Mathf.Abs(deltaY) > heightDiffForSnapshot)
            {
                lastSnapshotHeight = tf.position.y;
                MakeSnapshot();
            }
        }
	}
	
	void MakeSnapshot()
	{
		Snapshot snapshot = new Snapshot(tf.position, tf.eulerAngles, Timer.time);
		snapshots.Add(snapshot);
    }

    public List<Snapshot> GetSnapshots()
    {
        return snapshots;
    }

    public string SaveSnapshotsToFile()
    {
        // wasSaved is set first, so later calls return an empty string; two more snapshots of the
        // current state close the recording.
        if (snapshots != null && snapshots.Count > 0 && !wasSaved)
        {
            wasSaved = true;
            MakeSnapshot();
            MakeSnapshot();

            stringBuilder.Clear();
            foreach (Snapshot snapshot in snapshots)
            {
                snapshot.AppendTo(stringBuilder);
            }
            stringBuilder.RemoveLast();

            string dirname = Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/";
            IOHelper.CreateDirIfDoesntExist(dirname);

			string carModelStr = GetComponent<Car>().type.ToString();
			int raceNum;
			string fileName = dirname + carModelStr + ".txt";
			// The car type's counter file holds the number of saved races: if it reads "2", it is
			// rewritten as "3" and the race goes to <type>3.txt; text that is not an integer makes
			// int.Parse throw.
			if(File.Exists(fileName))
				raceNum = int.Parse(File.ReadAllText(fileName));
			else
				raceNum = 0;

			File.WriteAllText(fileName, (raceNum + 1).ToString());

            string raceName = carModelStr + (raceNum + 1) + ".txt";
            File.WriteAllText(
                    dirname + raceName
                    , stringBuilder.ToString());

            return raceName;
        }
        else
            return string.Empty;
    }

    /// <summary>
    /// Deletes every file in the current track's folder, counter files included, so numbering
    /// restarts at 1; a missing folder makes GetFiles throw.
    /// </summary>
    public static void ClearRacesForCurrentTrack()
    {
        DirectoryInfo dir = new DirectoryInfo(
            Application.persistentDataPath + "/Races/" + Global.raceData.trackInfo.GetRecordingsFolderName() + "/");
        foreach (FileInfo fi in dir.GetFiles())
        {
            fi.Delete();
        }
    }
}
