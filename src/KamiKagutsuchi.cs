using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class KamiKagutsuchi : Kami
{
    public override void Activate(FPSParams FPSParamsTrigger)
    {
        if (FPSParamsTrigger)
        {
            // Buff for the owner and teammates only; the flag keeps a player from taking it from
            // two overlapping zones.
            if (FPSParamsTrigger == FPSParams || FPSParamsTrigger.IsSameTeam(FPSParams))
            {
                if (!FPSParamsTrigger.kamiKagutsuchiActif)
                {
                    FPSParamsTrigger.kamiKagutsuchiActif = true;
                    // The player keeps the caster's stat values, not those of whoever stands in
                    // the zone.
                    FPSParamsTrigger.kamiKagutsuchiOrigine = FPSParams.kamiKagutsuchiFinal;
                    FPSParamsTrigger.showKami(Calculate.GetCouleur("355"));
                }
            }
        }
    }

    public override void Deactivate(FPSParams FPSParamsTrigger)
    {
        // Clears only a buff this zone's caster gave, whichever of their zones set the flag, so
        // leaving any one of them removes it.
        if (FPSParamsTrigger && FPSParamsTrigger.kamiKagutsuchiActif && FPSParamsTrigger.kamiKagutsuchiOrigine == FPSParams.kamiKagutsuchiFinal)
        {
            FPSParamsTrigger.kamiKagutsuchiActif = false;
            FPSParamsTrigger.kamiKagutsuchiOrigine = null;
            FPSParamsTrigger.hideKami();
        }
    }
}
