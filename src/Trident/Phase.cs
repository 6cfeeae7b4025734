namespace Trident
{
/** @name Phase */
    public enum Phase
 {

/** Sandbox Phase */
        SandboxPhase = 0,

/** Staging Phase */
        StagingPhase = 1,

/** Release Phase */
        ReleasePhase = 2,
    }
}
