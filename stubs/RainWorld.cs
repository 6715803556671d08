// Stand-in for the game: only the members the plug-in calls, and what the host side needs to
// drive them. Each hooked method runs through the hook library stand-in (Hooks.cs), so added
// hooks run when the game does; the game's own work in those bodies is not rebuilt.
using System;

public class RainWorld
{
    public void OnModsInit()
    {
        On.RainWorld.Call(this, self => { });
    }
}

public class ProcessManager
{
    public enum ProcessID
    {
        MainMenu,
        Game
    }

    /// <summary>The game process that the last switch opened; null after a switch elsewhere.</summary>
    public RainWorldGame currentMainLoop;

    public void PreSwitchMainProcess(ProcessID ID)
    {
        On.ProcessManager.Call(this, ID, (self, id) => self.currentMainLoop = id == ProcessID.Game ? new RainWorldGame(self) : null);
    }
}

public class RainWorldGame
{
    public bool devToolsActive;
    public GameSession session;

    public RainWorldGame(ProcessManager manager)
    {
        session = new GameSession(this);
    }

    public void RawUpdate(float dt)
    {
        On.RainWorldGame.CallRawUpdate(this, dt, (self, time) => { });
    }

    public void ShutDownProcess()
    {
        On.RainWorldGame.CallShutDownProcess(this, self => { });
    }
}

public class GameSession
{
    public GameSession(RainWorldGame game)
    {
        On.GameSession.Call(this, game, (self, g) => { });
    }
}

public class CreatureTemplate
{
    public enum Type
    {
        GreenLizard,
        PinkLizard
    }

    public Type type;
    public BreedParameters breedParameters;

    public CreatureTemplate(Type type, BreedParameters breedParameters)
    {
        this.type = type;
        this.breedParameters = breedParameters;
    }
}

public class BreedParameters
{
}

public class LizardBreedParams : BreedParameters
{
    public int legs, tailSegments, meatPoints, wiggleDelay, limbGripDelay, biteDelay, preLoungeCrouch, shakePrey,
        idleCounterSubtractWhenCloseToIdlePos;

    public float attemptBiteRadius, biteChance, biteDamageChance, biteDominance, biteInFront, biteRadBonus,
        bodyLengthFac, bodyRadFac, bodySizeFac, bodyStiffnes, danger, feetDown, findLoungeDirection,
        getFreeBiteChance, headShieldAngle, headSize, hueBaseValue, hueMaxDeviationValue, jawOpenLowerJawFac,
        legPairDisplacement, liftFeet, lightnessBaseValue, lightnessCurve, limbQuickness, limbSize,
        loungeJumpyness, loungeTendensy, movementBasedVision, neckStiffness, noGripSpeed, preLoungeCrouchMovement,
        riskOfDoubleLoungeDelay, stepLength, tailColorationStart, tailLengthFactor, tailStiffnessDecline,
        throughSurfaceVision, waterFriction, waterVision, visualRadius, perfectVisionAngle, periferalVisionAngle,
        relationshipMeToItIntensity, cosmeticChance;

    public bool dontOverride, canSwim;
    public bool[] limbGrips = new bool[4];
    public float[] tailWidths = new float[3];
}

namespace RWCustom
{
    public static class Custom
    {
        /// <summary>The folder the program runs from.</summary>
        public static string RootFolderDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        }
    }
}
