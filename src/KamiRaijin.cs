/*
 * Buff zone that marks the caster and their teammates with the Raijin flag while they stand in it,
 * recording the caster's kamiRaijinFinal as its origin.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class KamiRaijin : Kami
{
    public override void Activate(FPSParams FPSParamsTrigger)
    {
        if (FPSParamsTrigger)
        {
            if (FPSParamsTrigger == FPSParams || FPSParamsTrigger.IsSameTeam(FPSParams))
            {
                // The flag is set only if no Raijin zone has already set it, so the first zone
                // entered owns the origin that Deactivate compares.
                if (!FPSParamsTrigger.kamiRaijinActif)
                {
                    FPSParamsTrigger.kamiRaijinActif = true;
                    FPSParamsTrigger.kamiRaijinOrigine = FPSParams.kamiRaijinFinal;
                    FPSParamsTrigger.showKami(Calculate.GetCouleur("358"));
                }
            }
        }
    }

    public override void Deactivate(FPSParams FPSParamsTrigger)
    {
        // Leaving any zone of the caster who set the flag clears it, even while another overlapping
        // zone remains.
        if (FPSParamsTrigger && FPSParamsTrigger.kamiRaijinActif && FPSParamsTrigger.kamiRaijinOrigine == FPSParams.kamiRaijinFinal)
        {
            FPSParamsTrigger.kamiRaijinActif = false;
            FPSParamsTrigger.kamiRaijinOrigine = null;
            FPSParamsTrigger.hideKami();
        }
    }
}
