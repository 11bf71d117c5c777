using System.Collections.Generic;

namespace LanroRen
{
    /// <summary>
    /// A node that blends its children; the seven per-child lists are parallel and read by child
    /// index.
    /// </summary>
    public class hkBlend : hkBaseNode, hkIGeneratorCLI
    {
        public hkBlend()
        {
            ChildNodes = new hkRefMakerList<hkBaseNode>(this);
            WeightVariables = new hkRefMakerList<hkFloatVariable>(this);
            BlendParameterVariable = new hkRefMakerList<hkFloatVariable>(this);
            WeightConstants = new List<float>();
            UseCustomBoneWeights = new List<bool>();
            CustomBoneWeights = new List<List<float>>();
            MotionWeights = new List<float>();
            BlendTypes = new List<hkBlendTypeEnum>();
            SyncMasterIndex = -1;
        }

        public hkRefMakerList<hkBaseNode> ChildNodes { get; private set; }
        public hkRefMakerList<hkFloatVariable> WeightVariables { get; private set; }
        public List<float> WeightConstants { get; private set; }
        public List<bool> UseCustomBoneWeights { get; private set; }
        public List<List<float>> CustomBoneWeights { get; private set; }
        public List<float> MotionWeights { get; private set; }
        public List<hkBlendTypeEnum> BlendTypes { get; private set; }

        /// <summary>
        /// Index of the child whose duration the others follow; -1 for none.
        /// </summary>
        public int SyncMasterIndex { get; set; }

        public bool FlagParametricBlend { get; set; }
        public bool FlagParametricBlendCyclic { get; set; }
        public float MinCyclicBlendParameter { get; set; }
        public float MaxCyclicBlendParameter { get; set; }
        public float BlendParameter { get; set; }
        public hkRefMakerList<hkFloatVariable> BlendParameterVariable { get; private set; }
        public bool AutoGenerateSecondWeight { get; set; }
        public bool SyncDurations { get; set; }
        public bool ForceDensePose { get; set; }
        public bool SmoothGeneratorWeights { get; set; }
        public bool DontDeactivateChildrenWithZeroWeights { get; set; }

        /// <summary>
        /// Appends n with no variable, constant 1, no custom bone weights, motion weight 1 and
        /// Normalize.
        /// </summary>
        public void AddNodeToBlend(hkBaseNode n)
        {
            ChildNodes.AddRef(n.ParentNodes);
            WeightVariables.AddRef(null);
            WeightConstants.Add(1.0f);
            UseCustomBoneWeights.Add(false);
            CustomBoneWeights.Add(new List<float>());
            MotionWeights.Add(1.0f);
            BlendTypes.Add(hkBlendTypeEnum.BLT_NORMALIZED);
        }

        /// <summary>
        /// Removes child i from all seven lists and keeps SyncMasterIndex on its child.
        /// </summary>
        public void ChildIndexToDelete(int i)
        {
            ChildNodes.RemoveRefAt(i);
            WeightVariables.RemoveRefAt(i);
            WeightConstants.RemoveAt(i);
            UseCustomBoneWeights.RemoveAt(i);
            CustomBoneWeights.RemoveAt(i);
            MotionWeights.RemoveAt(i);
            BlendTypes.RemoveAt(i);

            if (SyncMasterIndex == i)
                SyncMasterIndex = -1;
            else if (SyncMasterIndex > i)
                SyncMasterIndex--;
        }
    }
}
