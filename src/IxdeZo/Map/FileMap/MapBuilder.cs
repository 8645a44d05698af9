// Builds the stage map: its rooms around the centre and the spawn points of enemies, one room per step of the load.
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.Map.FileMap
{
    public class MapBuilder : MonoSingleton<MapBuilder>
    {
        private const int RoomCount = 6;
        private const float RoomDistance = 20f;

        public List<Vector3> Rooms = new List<Vector3>();

        /// <summary>
        /// Runs the build as a coroutine, so this returns at once and Rooms fills over later
        /// frames.
        /// </summary>
        public void InitializeMap(Action<float> onProgress)
        {
            StartCoroutine(BuildRoutine(onProgress));
        }

        private IEnumerator BuildRoutine(Action<float> onProgress)
        {
            Rooms.Clear();
            List<Vector3> spawnPoints = new List<Vector3>();
            for (int i = 0; i < RoomCount; i++)
            {
                // Rooms lie evenly on a circle of radius RoomDistance. With 6 rooms the angle
                // steps by 60 degrees, so room 0 is at (20, 0, 0) and room 1 at about (10, 0,
                // 17.3).
                float angle = i * Mathf.PI * 2f / RoomCount;
                Vector3 room = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * RoomDistance;
                Rooms.Add(room);
                // Adds four spawn points per room, 3 units off its centre on x and z, for 24 in
                // all.
                spawnPoints.Add(room + new Vector3(3f, 0f, 3f));
                spawnPoints.Add(room + new Vector3(-3f, 0f, 3f));
                spawnPoints.Add(room + new Vector3(3f, 0f, -3f));
                spawnPoints.Add(room + new Vector3(-3f, 0f, -3f));
                // Dividing by RoomCount + 1 makes the last room report 6/7, which leaves the step
                // to 1 for after the handover below.
                onProgress((i + 1f) / (RoomCount + 1f));
                yield return null;
            }
            // StageShell gets the spawn points only after every room is built.
            IxdeZo.Utils.Singleton<StageShell>.Instance.EnemyPosList = spawnPoints;
            onProgress(1f);
        }
    }
}
