// Stand-in for the ProCamera2D library (Com.LuisPedroFonseca.ProCamera2D): a camera that follows the
// weighted centre of its targets each LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    /// <summary>
    /// Sits on the camera and moves its own transform. Horizontally it snaps to the targets'
    /// centre; vertically it eases toward it, VerticalFollowSmoothness being about the seconds the
    /// catch-up takes (0 snaps). Durations are taken at once.
    /// </summary>
    public class ProCamera2D : MonoBehaviour
    {
        public float VerticalFollowSmoothness = 0.15f;

        private readonly List<CameraTarget> _cameraTargets = new List<CameraTarget>();

        private class CameraTarget
        {
            public Transform TargetTransform;
            public float TargetInfluenceH;
            public float TargetInfluenceV;
        }

        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f,
            float targetInfluenceV = 1f, float duration = 0f)
        {
            _cameraTargets.Add(new CameraTarget
            {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV
            });
        }

        public void RemoveAllCameraTargets(float duration = 0f)
        {
            _cameraTargets.Clear();
        }

        private void LateUpdate()
        {
            float sumX = 0f, sumY = 0f, weightH = 0f, weightV = 0f;
            foreach (CameraTarget target in _cameraTargets)
            {
                // A destroyed target no longer counts.
                if (target.TargetTransform == null) continue;
                Vector3 targetPosition = target.TargetTransform.position;
                sumX += targetPosition.x * target.TargetInfluenceH;
                sumY += targetPosition.y * target.TargetInfluenceV;
                weightH += target.TargetInfluenceH;
                weightV += target.TargetInfluenceV;
            }

            Vector3 position = transform.position;
            if (weightH > 0f) position.x = sumX / weightH;
            if (weightV > 0f)
            {
                float goal = sumY / weightV;
                float step = VerticalFollowSmoothness <= 0f
                    ? 1f
                    : 1f - (float)Math.Exp(-Time.deltaTime / VerticalFollowSmoothness);
                position.y += (goal - position.y) * step;
            }
            transform.position = position;
        }
    }
}
