#nullable enable

namespace Yarn.Unity.Generated
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("YarnActionAnalyzer", "1.0.0.0")]
    public class ActionRegistration
    {
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void AddRegisterFunction()
        {
            // Tell the dialogue runner to call our RegisterActions function
            // when it's set up
            Yarn.Unity.Actions.AddRegistrationMethod(RegisterActions);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("YarnActionAnalyzer", "1.0.0.0")]
        public static void RegisterActions(Yarn.Unity.IActionRegistration target)
        {
            target.AddCommandHandler(
                "ExitConversationBG",
                typeof(global::BadGuyDiner).GetMethod("ExitConversation", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "HeStared",
                typeof(global::BadGuyDiner).GetMethod("HeStared", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "ExitConversationCamp",
                typeof(global::CampfireManager).GetMethod("ExitConversation", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "MoveBehindTree",
                typeof(global::CultistCamp).GetMethod("MoveBehindTree", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlayMid",
                typeof(global::CultistCamp).GetMethod("PlayMid", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "RadioOutOfService",
                typeof(global::dialogueSFX).GetMethod("RadioOutOfService", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "WhatWereYouDoing",
                typeof(global::dialogueSFX).GetMethod("WhatWereYouDoing", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "SubtleTension",
                typeof(global::dialogueSFX).GetMethod("SubtleTension", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "ScaryViolin",
                typeof(global::dialogueSFX).GetMethod("ScaryViolin", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "EerieStrings",
                typeof(global::dialogueSFX).GetMethod("EerieStrings", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "LowAndDeep",
                typeof(global::dialogueSFX).GetMethod("LowAndDeep", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "SetOrder",
                typeof(global::DinerManager).GetMethod("SetOrder", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "ExitConversationNPC",
                typeof(global::DinerNPC).GetMethod("ExitConversation", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlayCreepySFX",
                typeof(global::DinerNPC).GetMethod("PlayCreepyAS", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "ExitConversationPR",
                typeof(global::ParkRangerTrailStart).GetMethod("ExitConversation", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "TakeKeys",
                typeof(global::ParkRangerTrailStart).GetMethod("TakeKeys", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "TakeFlashLight",
                typeof(global::ParkRangerTrailStart).GetMethod("TakeFlashLight", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "EnableBadGuy",
                typeof(global::ParkRangerTrailStart).GetMethod("EnableBadGuy", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "VO_SEQ1",
                typeof(global::RadioVoiceOver).GetMethod("VO_Seq1", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "VO_SEQ3",
                typeof(global::RadioVoiceOver).GetMethod("VO_Seq3", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "VO_SEQ4",
                typeof(global::RadioVoiceOver).GetMethod("VO_Seq4", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "VO_SEQ5",
                typeof(global::RadioVoiceOver).GetMethod("VO_Seq5", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "VO_SEQ6",
                typeof(global::RadioVoiceOver).GetMethod("VO_Seq6", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "VO_SEQ7",
                typeof(global::RadioVoiceOver).GetMethod("VO_Seq7", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "VO_SEQ8",
                typeof(global::RadioVoiceOver).GetMethod("VO_Seq8", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "VO_HIKER",
                typeof(global::RadioVoiceOver).GetMethod("VO_Hiker", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "Talkative",
                typeof(global::steamAch).GetMethod("Talkative", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "Generous",
                typeof(global::steamAch).GetMethod("Generous", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "SetupName",
                typeof(global::UIManager).GetMethod("SetupName", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "HideName",
                typeof(global::UIManager).GetMethod("HideName", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "HideTitle",
                typeof(global::UIManager).GetMethod("HideTitle", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "ExitConversation",
                typeof(global::Waitress).GetMethod("ExitConversation", new System.Type[]
                {
                    typeof(string),
                })
            );
            target.AddCommandHandler(
                "PayCheck",
                typeof(global::Waitress).GetMethod("PayCheck", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "WaitressPoint",
                typeof(global::Waitress).GetMethod("WaitressPoint", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "ExitRadio",
                typeof(global::WatchTowerManager).GetMethod("ExitRadio", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlaySFX1",
                typeof(global::WatchTowerManager).GetMethod("PlaySFX1", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlaySFX2",
                typeof(global::WatchTowerManager).GetMethod("PlaySFX2", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlayStatic",
                typeof(global::WatchTowerManager).GetMethod("PlayStatic", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "StopStatic",
                typeof(global::WatchTowerManager).GetMethod("StopStatic", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "TestStatic",
                typeof(global::WatchTowerManager).GetMethod("TestStatic", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "Blink",
                typeof(global::WatchTowerManager).GetMethod("Blink", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "StopUnintellegible",
                typeof(global::WatchTowerManager).GetMethod("StopUnintellegible", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "AnxiousConvo",
                typeof(global::WatchTowerManager).GetMethod("AnxiousConvo", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlayMysteryBuilder",
                typeof(global::WatchTowerManager).GetMethod("PlayMysteryBuilder", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlaySpookySiren",
                typeof(global::WatchTowerManager).GetMethod("PlaySpookySiren", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "PlayScaryViolin",
                typeof(global::WatchTowerManager).GetMethod("PlayScaryViolin", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "StartKnocking",
                typeof(global::WatchTowerManager).GetMethod("StartKnocking", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "TakeSupplies",
                typeof(global::WatchTowerManager).GetMethod("TakeSupplies", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "BillyLookAround",
                typeof(global::WatchTowerManager).GetMethod("BillyLookAround", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "ExitConvo",
                typeof(global::WatchTowerManager).GetMethod("ExitParkRangerConvo", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "AmbToZero",
                typeof(global::WatchTowerManager).GetMethod("AmbToZero", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "CamperNotDead",
                typeof(global::WatchTowerManager).GetMethod("CamperNotDead", new System.Type[]
                {
                })
            );
            target.AddCommandHandler(
                "CamperDead",
                typeof(global::WatchTowerManager).GetMethod("CamperDead", new System.Type[]
                {
                })
            );
        }
    }
}
