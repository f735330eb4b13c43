/*
 * Buff zone that sets the Susanoo flag on the caster and teammates inside it and shows a colour
 * looked up by code, recording the caster's kamiSusanooFinal as origin.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class KamiSusanoo : Kami
{
    public override void Activate(FPSParams FPSParamsTrigger)
    {
        if (FPSParamsTrigger)
        {
            if (FPSParamsTrigger == FPSParams || FPSParamsTrigger.IsSameTeam(FPSParams))
            {
                // A player already flagged by some Susanoo zone keeps that zone's origin and
                // colour.
                if (!FPSParamsTrigger.kamiSusanooActif)
                {
                    FPSParamsTrigger.kamiSusanooActif = true;
                    FPSParamsTrigger.kamiSusanooOrigine = FPSParams.kamiSusanooFinal;
                    FPSParamsTrigger.showKami(Calculate.GetCouleur("356"));
                }
            }
        }
    }

    public override void Deactivate(FPSParams FPSParamsTrigger)
    {
        // Leaving any zone of the caster who gave the buff clears it, even while another still
        // overlaps.
        if (FPSParamsTrigger && FPSParamsTrigger.kamiSusanooActif && FPSParamsTrigger.kamiSusanooOrigine == FPSParams.kamiSusanooFinal)
        {
            FPSParamsTrigger.kamiSusanooActif = false;
            FPSParamsTrigger.kamiSusanooOrigine = null;
            FPSParamsTrigger.hideKami();
        }
    }
}
