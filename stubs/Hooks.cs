// Stand-in for the game's hook library (the On.* events): every call of a hooked game method
// runs through each hook added, the last added outermost, and reaches the game's own body
// through orig.
using System;

namespace On
{
    internal static class HookChain
    {
        /// <summary>Wraps body in each hook of the event's list, so the last added runs first.</summary>
        public static TOrig Build<THook, TOrig>(THook hooks, TOrig body, Func<THook, TOrig, TOrig> wrap)
            where THook : Delegate
        {
            if (hooks == null) return body;
            foreach (THook hook in hooks.GetInvocationList())
            {
                body = wrap(hook, body);
            }
            return body;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static void Call(global::RainWorld self, orig_OnModsInit body)
        {
            HookChain.Build(OnModsInit, body, (hook, orig) => s => hook(orig, s))(self);
        }
    }

    public static class ProcessManager
    {
        public delegate void orig_PreSwitchMainProcess(global::ProcessManager self, global::ProcessManager.ProcessID ID);
        public delegate void hook_PreSwitchMainProcess(orig_PreSwitchMainProcess orig, global::ProcessManager self, global::ProcessManager.ProcessID ID);
        public static event hook_PreSwitchMainProcess PreSwitchMainProcess;

        internal static void Call(global::ProcessManager self, global::ProcessManager.ProcessID ID, orig_PreSwitchMainProcess body)
        {
            HookChain.Build(PreSwitchMainProcess, body, (hook, orig) => (s, id) => hook(orig, s, id))(self, ID);
        }
    }

    public static class RainWorldGame
    {
        public delegate void orig_RawUpdate(global::RainWorldGame self, float dt);
        public delegate void hook_RawUpdate(orig_RawUpdate orig, global::RainWorldGame self, float dt);
        public static event hook_RawUpdate RawUpdate;

        public delegate void orig_ShutDownProcess(global::RainWorldGame self);
        public delegate void hook_ShutDownProcess(orig_ShutDownProcess orig, global::RainWorldGame self);
        public static event hook_ShutDownProcess ShutDownProcess;

        internal static void CallRawUpdate(global::RainWorldGame self, float dt, orig_RawUpdate body)
        {
            HookChain.Build(RawUpdate, body, (hook, orig) => (s, d) => hook(orig, s, d))(self, dt);
        }

        internal static void CallShutDownProcess(global::RainWorldGame self, orig_ShutDownProcess body)
        {
            HookChain.Build(ShutDownProcess, body, (hook, orig) => s => hook(orig, s))(self);
        }
    }

    public static class GameSession
    {
        public delegate void orig_ctor(global::GameSession self, global::RainWorldGame game);
        public delegate void hook_ctor(orig_ctor orig, global::GameSession self, global::RainWorldGame game);
        public static event hook_ctor ctor;

        internal static void Call(global::GameSession self, global::RainWorldGame game, orig_ctor body)
        {
            HookChain.Build(ctor, body, (hook, orig) => (s, g) => hook(orig, s, g))(self, game);
        }
    }
}
