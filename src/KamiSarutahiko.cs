/*
 * Zone that marks the caster's opponents with the Sarutahiko flag, recording the caster's
 * kamiSarutahikoFinal as origin; the caster and teammates are left alone.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class KamiSarutahiko : Kami
{
    public override void Activate(FPSParams FPSParamsTrigger)
    {
        if (FPSParamsTrigger)
        {
            // Unlike the buff zones, this test excludes the caster and the same team, so only
            // enemies are affected; a flag that is already set keeps its first origin.
            if (FPSParamsTrigger != FPSParams && !FPSParamsTrigger.IsSameTeam(FPSParams))
            {
                if (!FPSParamsTrigger.kamiSarutahikoActif)
                {
                    FPSParamsTrigger.kamiSarutahikoActif = true;
                    FPSParamsTrigger.kamiSarutahikoOrigine = FPSParams.kamiSarutahikoFinal;
                    FPSParamsTrigger.showKami(Calculate.GetCouleur("357"));
                }
            }
        }
    }

    public override void Deactivate(FPSParams FPSParamsTrigger)
    {
        // Leaving any zone of the caster who gave the effect clears it, even if another zone still
        // covers the player.
        if (FPSParamsTrigger && FPSParamsTrigger.kamiSarutahikoActif && FPSParamsTrigger.kamiSarutahikoOrigine == FPSParams.kamiSarutahikoFinal)
        {
            FPSParamsTrigger.kamiSarutahikoActif = false;
            FPSParamsTrigger.kamiSarutahikoOrigine = null;
            FPSParamsTrigger.hideKami();
        }
    }
}
