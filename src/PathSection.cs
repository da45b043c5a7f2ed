/*
 * Collects the IFollowPath component of each direct child in Awake, then returns a random path or
 * a random allowed next section. Random.Range with integer bounds excludes the maximum, so every
 * index is valid.
 */
using UnityEngine;

public class PathSection : TrickBehaviour2D {

    public IFollowPath[] SectionPaths;
    public PathSection[] AllowedNextSections;

    public override void Awake() {
        base.Awake();
        SectionPaths = new IFollowPath[transform.childCount];
        for (int i = 0; i < transform.childCount; i++) {
            Transform possiblePath = transform.GetChild(i);
            IFollowPath possiblePathComponent = possiblePath.GetComponent<IFollowPath>();
            // A child without an IFollowPath leaves a null entry that GetRandomPath can return.
            SectionPaths[i] = possiblePathComponent;
        }
    }

    public IFollowPath GetRandomPath() {
        return SectionPaths[Random.Range(0, SectionPaths.Length)];
    }

    public PathSection GetRandomNextSection() {
        return AllowedNextSections[Random.Range(0, AllowedNextSections.Length)];
    }

}
