/*
 * Converts level numbers into game values by reading tables kept in static fields of Memory, so
 * those tables must be filled before any method here is called. Nothing is cached, and each call
 * scans its table again. GetClasse, GetEnnemyClasse and GetGrade look up rows by key or by index,
 * and GetCouleur maps five fixed codes to translucent colours. Every other stat and Jutsu method
 * walks a list of Jutsu rows that it expects in rising niveau order. It treats each row as the
 * start of a band whose fields are per-level rates, and sums those rates up to the requested
 * level. GetNiveau and GetNextNiveau instead take experience, subtract a per-grade amount from it,
 * and then search the experience table by threshold.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class Calculate : MonoBehaviour
{
    /// <summary>
    /// Maps one of five fixed code strings to a half-transparent tint. Any other string, including
    /// null, matches no case and keeps the default. A null switch value simply falls through in C#
    /// rather than throwing.
    /// </summary>
    public static Color GetCouleur(string classe)
    {
        // Default for unmatched codes. Color.white has alpha 1, so unknown codes draw fully opaque
        // while every matched code draws at alpha 0.5.
        Color color = Color.white;

        switch(classe)
        {
            case "356":
                // Channels are written as 0–255 values and divided by 255 because Unity's Color
                // takes components in the 0–1 range. For example, 88/255 ≈ 0.345, 82/255 ≈ 0.322
                // and 255/255 = 1.
                color = new Color(88f / 255f, 82f / 255f, 255f / 255f, 0.5f);
                break;
            case "357":
                color = new Color(180f / 255f, 103f / 255f, 0f / 255f, 0.5f);
                break;
            case "355":
                color = new Color(227f / 255f, 27f / 255f, 0f / 255f, 0.5f);
                break;
            case "359":
                color = new Color(125f / 255f, 220f / 255f, 255f / 255f, 0.5f);
                break;
            case "358":
                color = new Color(255f / 255f, 252f / 255f, 0f / 255f, 0.5f);
                break;
        }

        return color;
    }
    /// <summary>
    /// Returns the first classeLevel row whose column 1 equals the argument, compared by value with
    /// string ==. When no row matches, it returns the last row instead of failing, so a caller
    /// cannot tell an unknown key from a real match on the last row.
    /// </summary>
    public static string[] GetClasse(string classe)
    {
        for(int i = 0;i<Memory.classeLevel.Count;i++)
        {
            // Each row must have at least two columns for this index to be valid.
            if(classe == Memory.classeLevel[i][1])
            {
                return Memory.classeLevel[i];
            }
        }
        // Fallback for a miss: the last row, or null only when the table has no rows at all, so
        // callers need a null check only for an empty table.
        return Memory.classeLevel.Count > 0 ? Memory.classeLevel[Memory.classeLevel.Count -1] : null;
    }

    /// <summary>
    /// Clamps dan into the array's index range before reading gradeLevel, so out-of-range grades
    /// reuse the nearest end. With five entries, dan -3 reads index 0 and dan 9 reads index 4.
    /// </summary>
    public static string GetGrade(int dan)
    {
        // Min caps the value at the last index first, then Max lifts negative values to 0.
        dan = Mathf.Max(0, Mathf.Min(dan, Memory.gradeLevel.Length - 1));
        return Memory.gradeLevel[dan];
    }
    /// <summary>
    /// Same linear search as GetClasse, but keyed on column 2 of each row. One row can therefore be
    /// found by either its column 1 or its column 2 value, and the same last-row fallback applies
    /// on a miss.
    /// </summary>
    public static string[] GetEnnemyClasse(string classe)
    {
        for (int i = 0; i < Memory.classeLevel.Count; i++)
        {
            // Rows need at least three columns for this comparison.
            if (classe == Memory.classeLevel[i][2])
            {
                return Memory.classeLevel[i];
            }
        }
        return Memory.classeLevel.Count > 0 ? Memory.classeLevel[Memory.classeLevel.Count - 1] : null;
    }
    /// <summary>
    /// Piecewise-linear lookup. Row 0's val2 is the base value, and each later row i starts a band
    /// at its niveau in which every level adds row i's val2. Example with rows (niveau, val2) =
    /// (0,10), (1,2), (5,3), (10,4): force 0 returns the base 10. Force 7 first adds the full band
    /// (5-1)*2 = 8 to reach 18, then returns 18 + (7-5)*3 = 24.
    /// </summary>
    public static float GetForce(int force)
    {
        // Row 0 supplies the base value. Its niveau is read only when the table has fewer than
        // three rows, because then the loop never runs.
        Jutsu force0 = Memory.forceLevel[0];
        float val = force0.val2;
        // The bound of Count-1 leaves room to read row i+1 as the end of the band that starts at
        // row i.
        for (int i = 1; i < (Memory.forceLevel.Count - 1);i++)
        {
            force0 = Memory.forceLevel[i];
            Jutsu force1 = Memory.forceLevel[i + 1];
            // Reachable only on the first pass, when i is 1. A later band is entered only after
            // force exceeded the previous band's end, and that end is this row's niveau.
            if (force < force0.niveau)
            {
                return val;
            }
            else if (force > force1.niveau)
            {
                // Force lies past this band, so the band's whole width in levels is added at the
                // rate of its starting row, not its ending row.
                val += (force1.niveau - force0.niveau) * force0.val2;
            }
            else
            {
                // Force falls inside this band, ends included, so only the levels past the band's
                // start are counted. At force equal to row i+1's niveau this equals adding the
                // full band.
                return val + (force - force0.niveau) * force0.val2;
            }
        }
        // Reached when force lies beyond the last row's niveau, or when the table has fewer than
        // three rows. In the example, force 12 adds the full band (10-5)*3 = 15 for a total of 33
        // before arriving here.
        if (force > force0.niveau)
        {
            // Past the end, the last row's rate takes over. With one or two rows, a force at or
            // below row 0's niveau keeps row 0 as the rate row.
            force0 = Memory.forceLevel[Memory.forceLevel.Count - 1];
        }
        // The extra +1 counts the last row's own level as well. In the example, 33 + (12-10+1)*4 =
        // 45.
        return val + (force - force0.niveau + 1) * force0.val2;
    }
    /// <summary>
    /// Same band walk as GetForce, applied to vitesseLevel. It has the same base from row 0 and the
    /// same extension past the last row, and the result stays a float.
    /// </summary>
    public static float GetVitesse(int vitesse)
    {
        Jutsu vit0 = Memory.vitesseLevel[0];
        float val = vit0.val2;
        // As in GetForce, the "below" branch can fire only at i = 1. With fewer than three rows,
        // control goes straight to the tail.
        for (int i = 1; i < (Memory.vitesseLevel.Count - 1); i++)
        {
            vit0 = Memory.vitesseLevel[i];
            Jutsu vit1 = Memory.vitesseLevel[i + 1];
            if (vitesse < vit0.niveau)
            {
                return val;
            }
            else if (vitesse > vit1.niveau)
            {
                val += (vit1.niveau - vit0.niveau) * vit0.val2;
            }
            else
            {
                return val + (vitesse - vit0.niveau) * vit0.val2;
            }
        }
        if (vitesse > vit0.niveau)
        {
            vit0 = Memory.vitesseLevel[Memory.vitesseLevel.Count - 1];
        }
        return val + (vitesse - vit0.niveau + 1) * vit0.val2;
    }

    /// <summary>
    /// Scales the speed curve by 1.5, so it follows every band of vitesseLevel. A speed value of 8
    /// gives 12, and a new speed band changes this value too.
    /// </summary>
    public static float GetSaut(int vitesse)
    {
        return GetVitesse(vitesse) * 1.5f;
    }

    /// <summary>
    /// Same band walk as GetForce, applied to vieLevel. The sum is kept in a float and cast to int
    /// only when returned, so fractional rates accumulate across bands before the final truncation
    /// toward zero. A total of 41.9 returns 41.
    /// </summary>
    public static int GetVie(int vie)
    {
        Jutsu Vie0 = Memory.vieLevel[0];
        float val = Vie0.val2;
        for (int i = 1; i < (Memory.vieLevel.Count - 1); i++)
        {
            Vie0 = Memory.vieLevel[i];
            Jutsu Vie1 = Memory.vieLevel[i + 1];
            if (vie < Vie0.niveau)
            {
                // The cast truncates the float base; it does not round it.
                return (int)val;
            }
            else if (vie > Vie1.niveau)
            {
                val += (Vie1.niveau - Vie0.niveau) * Vie0.val2;
            }
            else
            {
                return (int)(val + (vie - Vie0.niveau) * Vie0.val2);
            }
        }
        if (vie > Vie0.niveau)
        {
            Vie0 = Memory.vieLevel[Memory.vieLevel.Count - 1];
        }

        // The same +1 extension as GetForce applies past the last row, truncated only after the
        // multiply and add.
        return (int)(val + (vie - Vie0.niveau + 1) * Vie0.val2);
    }

    /// <summary>
    /// Same as GetVie but over chakraLevel. The float total is truncated to int only at each return
    /// point.
    /// </summary>
    public static int GetChakra(int chakra)
    {
        Jutsu Chakra0 = Memory.chakraLevel[0];
        float val = Chakra0.val2;
        for (int i = 1; i < (Memory.chakraLevel.Count - 1); i++)
        {
            Chakra0 = Memory.chakraLevel[i];
            Jutsu Chakra1 = Memory.chakraLevel[i + 1];
            if (chakra < Chakra0.niveau)
            {
                return (int)val;
            }
            else if (chakra > Chakra1.niveau)
            {
                val += (Chakra1.niveau - Chakra0.niveau) * Chakra0.val2;
            }
            else
            {
                return (int)(val + (chakra - Chakra0.niveau) * Chakra0.val2);
            }
        }
        // Here chakra is at or beyond the last examined row, so the rate switches to the last row,
        // except in the one- or two-row case described for GetForce.
        if (chakra > Chakra0.niveau)
        {
            Chakra0 = Memory.chakraLevel[Memory.chakraLevel.Count - 1];
        }
        return (int)(val + (chakra - Chakra0.niveau + 1) * Chakra0.val2);
    }

    /// <summary>
    /// Second band pattern, which every Jutsu method below uses. Unlike GetForce there is no base
    /// value: row 0 is never read and the totals start at 0. Bands run from row i to row i+1 for i
    /// from 1 to Count-2, and each adds its width times row i's rate for every field. Example with
    /// rows 1..3 at niveau 1, 4 and 8 and chakra rates 5 and 2: level 6 returns (4-1)*5 + (6-4)*2 =
    /// 19.
    /// </summary>
    public static Jutsu GetMarcherMur(int marcherMur)
    {
        // A fresh Jutsu in which only chakra and last are written. Every other field keeps the
        // value a newly constructed Jutsu holds.
        Jutsu resultat = new Jutsu();
        // Running totals, one per result field: val0 is the int total for chakra and val1 the
        // float total for last.
        int val0 = 0;
        float val1 = 0;
        // With fewer than three rows the loop body never runs, and both totals come back as 0.
        for (int i = 1; i < (Memory.marcherMurLevel.Count - 1); i++)
        {
            Jutsu marcherMur0 = Memory.marcherMurLevel[i];
            Jutsu marcherMur1 = Memory.marcherMurLevel[i + 1];
            // Possible only on the first pass, while the totals are still 0. The result is (level
            // - row1.niveau + 1) × rate, which is 0 for the level just below row 1's niveau.
            if (marcherMur < marcherMur0.niveau)
            {
                resultat.chakra = val0 + (marcherMur - marcherMur0.niveau + 1) * marcherMur0.chakra;
                resultat.last = val1 + (marcherMur - marcherMur0.niveau + 1) * marcherMur0.last;
                return resultat;
            }
            else if (marcherMur > marcherMur1.niveau)
            {
                // Level is past this band, so the band's full width is added at row i's rates and
                // the walk moves on.
                val0 += (marcherMur1.niveau - marcherMur0.niveau) * marcherMur0.chakra;
                val1 += (marcherMur1.niveau - marcherMur0.niveau) * marcherMur0.last;
            }
            else
            {
                // Level lies in this band, ends included. At a level equal to row i+1's niveau
                // this equals the full band, so two neighbouring bands give the same value at
                // their shared boundary.
                resultat.chakra = val0 + (marcherMur - marcherMur0.niveau) * marcherMur0.chakra;
                resultat.last = val1 + (marcherMur - marcherMur0.niveau) * marcherMur0.last;
                return resultat;
            }
        }
        // Level is beyond the last row's niveau, or the table is too short. There is no growth
        // past the last threshold: in the example, level 10 returns 15 + (8-4)*2 = 23, the same as
        // level 8.
        resultat.chakra = val0;
        resultat.last = val1;
        return resultat;
    }

    /// <summary>
    /// Same band walk as GetMarcherMur, applied to kusanagiLevel. It produces degat, last and
    /// chakra, summed in val0 (int), val1 (float) and val2 (int) in that order.
    /// </summary>
    public static Jutsu GetKusanagi(int kusanagi)
    {
        Jutsu resultat = new Jutsu();
        int val0 = 0;
        float val1 = 0;
        int val2 = 0;
        for (int i = 1; i < (Memory.kusanagiLevel.Count - 1); i++)
        {
            Jutsu kusanagi0 = Memory.kusanagiLevel[i];
            Jutsu kusanagi1 = Memory.kusanagiLevel[i + 1];
            if (kusanagi < kusanagi0.niveau)
            {
                // Because kusanagi < niveau here, the factor (kusanagi - niveau + 1) is at most 0,
                // so these three values come out zero or below.
                resultat.degat = val0 + (kusanagi - kusanagi0.niveau + 1) * kusanagi0.degat;
                resultat.last = val1 + (kusanagi - kusanagi0.niveau + 1) * kusanagi0.last;
                resultat.chakra = val2 + (kusanagi - kusanagi0.niveau + 1) * kusanagi0.chakra;
                return resultat;
            }
            else if (kusanagi > kusanagi1.niveau)
            {
                // The three fields advance together through the same band width, each at its own
                // per-level rate from the band's starting row.
                val0 += (kusanagi1.niveau - kusanagi0.niveau) * kusanagi0.degat;
                val1 += (kusanagi1.niveau - kusanagi0.niveau) * kusanagi0.last;
                val2 += (kusanagi1.niveau - kusanagi0.niveau) * kusanagi0.chakra;
            }
            else
            {
                resultat.degat = val0 + (kusanagi - kusanagi0.niveau) * kusanagi0.degat;
                resultat.last = val1 + (kusanagi - kusanagi0.niveau) * kusanagi0.last;
                resultat.chakra = val2 + (kusanagi - kusanagi0.niveau) * kusanagi0.chakra;
                return resultat;
            }
        }
        // Totals at the last row's niveau; levels beyond it give the same result.
        resultat.degat = val0;
        resultat.last = val1;
        resultat.chakra = val2;
        return resultat;
    }

    /// <summary>
    /// Band walk over acierRenforceLevel producing rayon, last and chakra. The rayon and last
    /// totals are floats and the chakra total is an int, matching the pairing in GetKusanagi except
    /// that rayon replaces degat.
    /// </summary>
    public static Jutsu GetAcierRenforce(int acierRenforce)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        float val1 = 0;
        int val2 = 0;
        for (int i = 1; i < (Memory.acierRenforceLevel.Count - 1); i++)
        {
            Jutsu acierRenforce0 = Memory.acierRenforceLevel[i];
            Jutsu acierRenforce1 = Memory.acierRenforceLevel[i + 1];
            if (acierRenforce < acierRenforce0.niveau)
            {
                resultat.rayon = val0 + (acierRenforce - acierRenforce0.niveau + 1) * acierRenforce0.rayon;
                resultat.last = val1 + (acierRenforce - acierRenforce0.niveau + 1) * acierRenforce0.last;
                resultat.chakra = val2 + (acierRenforce - acierRenforce0.niveau + 1) * acierRenforce0.chakra;
                return resultat;
            }
            else if (acierRenforce > acierRenforce1.niveau)
            {
                // The width is an int difference of niveau values, multiplied by each field's rate
                // for the band.
                val0 += (acierRenforce1.niveau - acierRenforce0.niveau) * acierRenforce0.rayon;
                val1 += (acierRenforce1.niveau - acierRenforce0.niveau) * acierRenforce0.last;
                val2 += (acierRenforce1.niveau - acierRenforce0.niveau) * acierRenforce0.chakra;
            }
            else
            {
                resultat.rayon = val0 + (acierRenforce - acierRenforce0.niveau) * acierRenforce0.rayon;
                resultat.last = val1 + (acierRenforce - acierRenforce0.niveau) * acierRenforce0.last;
                resultat.chakra = val2 + (acierRenforce - acierRenforce0.niveau) * acierRenforce0.chakra;
                return resultat;
            }
        }
        resultat.rayon = val0;
        resultat.last = val1;
        resultat.chakra = val2;
        return resultat;
    }

    /// <summary>
    /// Two-field band walk over chakraVieLevel. Here val0 sums last and val1 sums chakra, the
    /// reverse of GetMarcherMur's naming for the same two fields.
    /// </summary>
    public static Jutsu GetChakraVie(int chakraVie)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        for (int i = 1; i < (Memory.chakraVieLevel.Count - 1); i++)
        {
            Jutsu chakraVie0 = Memory.chakraVieLevel[i];
            Jutsu chakraVie1 = Memory.chakraVieLevel[i + 1];
            if (chakraVie < chakraVie0.niveau)
            {
                resultat.last = val0 + (chakraVie - chakraVie0.niveau + 1) * chakraVie0.last;
                resultat.chakra = val1 + (chakraVie - chakraVie0.niveau + 1) * chakraVie0.chakra;
                return resultat;
            }
            else if (chakraVie > chakraVie1.niveau)
            {
                val0 += (chakraVie1.niveau - chakraVie0.niveau) * chakraVie0.last;
                val1 += (chakraVie1.niveau - chakraVie0.niveau) * chakraVie0.chakra;
            }
            else
            {
                resultat.last = val0 + (chakraVie - chakraVie0.niveau) * chakraVie0.last;
                resultat.chakra = val1 + (chakraVie - chakraVie0.niveau) * chakraVie0.chakra;
                return resultat;
            }
        }
        // Past the last threshold, or with fewer than three rows, last and chakra stay at their
        // totals.
        resultat.last = val0;
        resultat.chakra = val1;
        return resultat;
    }

    /// <summary>
    /// Band walk over doubleSautLevel for the two float fields saut1 and saut2. Each field is
    /// tracked independently, so the two jump values can grow at different rates in each band.
    /// </summary>
    public static Jutsu GetDoubleSaut(int doubleSaut)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        float val1 = 0;
        for (int i = 1; i < (Memory.doubleSautLevel.Count - 1); i++)
        {
            Jutsu doubleSaut0 = Memory.doubleSautLevel[i];
            Jutsu doubleSaut1 = Memory.doubleSautLevel[i + 1];
            if (doubleSaut < doubleSaut0.niveau)
            {
                resultat.saut1 = val0 + (doubleSaut - doubleSaut0.niveau + 1) * doubleSaut0.saut1;
                resultat.saut2 = val1 + (doubleSaut - doubleSaut0.niveau + 1) * doubleSaut0.saut2;
                return resultat;
            }
            else if (doubleSaut > doubleSaut1.niveau)
            {
                val0 += (doubleSaut1.niveau - doubleSaut0.niveau) * doubleSaut0.saut1;
                val1 += (doubleSaut1.niveau - doubleSaut0.niveau) * doubleSaut0.saut2;
            }
            else
            {
                resultat.saut1 = val0 + (doubleSaut - doubleSaut0.niveau) * doubleSaut0.saut1;
                resultat.saut2 = val1 + (doubleSaut - doubleSaut0.niveau) * doubleSaut0.saut2;
                return resultat;
            }
        }
        // With fewer than three rows both values stay 0, because no band is ever walked.
        resultat.saut1 = val0;
        resultat.saut2 = val1;
        return resultat;
    }

    /// <summary>
    /// Band walk over bouleLevel producing degat, rayon and chakra, with int totals for degat and
    /// chakra and a float total for rayon.
    /// </summary>
    public static Jutsu GetBoule(int boule)
    {
        Jutsu resultat = new Jutsu();
        int val0 = 0;
        float val1 = 0;
        int val2 = 0;
        for (int i = 1; i < (Memory.bouleLevel.Count - 1); i++)
        {
            Jutsu boule0 = Memory.bouleLevel[i];
            Jutsu boule1 = Memory.bouleLevel[i + 1];
            if (boule < boule0.niveau)
            {
                resultat.degat = val0 + (boule - boule0.niveau + 1) * boule0.degat;
                resultat.rayon = val1 + (boule - boule0.niveau + 1) * boule0.rayon;
                resultat.chakra = val2 + (boule - boule0.niveau + 1) * boule0.chakra;
                return resultat;
            }
            else if (boule > boule1.niveau)
            {
                // Full-band additions. Because the rates come from the lower row, a new rate in
                // row i+1 only starts counting from that row's niveau.
                val0 += (boule1.niveau - boule0.niveau) * boule0.degat;
                val1 += (boule1.niveau - boule0.niveau) * boule0.rayon;
                val2 += (boule1.niveau - boule0.niveau) * boule0.chakra;
            }
            else
            {
                resultat.degat = val0 + (boule - boule0.niveau) * boule0.degat;
                resultat.rayon = val1 + (boule - boule0.niveau) * boule0.rayon;
                resultat.chakra = val2 + (boule - boule0.niveau) * boule0.chakra;
                return resultat;
            }
        }
        resultat.degat = val0;
        resultat.rayon = val1;
        resultat.chakra = val2;
        return resultat;
    }

    /// <summary>
    /// Band walk over bouclierLevel producing reduc (float total val0), chakra (int total val1) and
    /// last (float total val2).
    /// </summary>
    public static Jutsu GetBouclier(int bouclier)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        float val2 = 0;
        for (int i = 1; i < (Memory.bouclierLevel.Count - 1); i++)
        {
            Jutsu bouclier0 = Memory.bouclierLevel[i];
            Jutsu bouclier1 = Memory.bouclierLevel[i + 1];
            if (bouclier < bouclier0.niveau)
            {
                // First-pass case only, so val0, val1 and val2 are still 0 and just the scaled
                // rates of row 1 remain.
                resultat.reduc = val0 + (bouclier - bouclier0.niveau + 1) * bouclier0.reduc;
                resultat.chakra = val1 + (bouclier - bouclier0.niveau + 1) * bouclier0.chakra;
                resultat.last = val2 + (bouclier - bouclier0.niveau + 1) * bouclier0.last;
                return resultat;
            }
            else if (bouclier > bouclier1.niveau)
            {
                val0 += (bouclier1.niveau - bouclier0.niveau) * bouclier0.reduc;
                val1 += (bouclier1.niveau - bouclier0.niveau) * bouclier0.chakra;
                val2 += (bouclier1.niveau - bouclier0.niveau) * bouclier0.last;
            }
            else
            {
                resultat.reduc = val0 + (bouclier - bouclier0.niveau) * bouclier0.reduc;
                resultat.chakra = val1 + (bouclier - bouclier0.niveau) * bouclier0.chakra;
                resultat.last = val2 + (bouclier - bouclier0.niveau) * bouclier0.last;
                return resultat;
            }
        }
        resultat.reduc = val0;
        resultat.chakra = val1;
        resultat.last = val2;
        return resultat;
    }

    /// <summary>
    /// Band walk over deflagrationLevel with the same three fields and total types as GetBoule:
    /// degat, rayon and chakra.
    /// </summary>
    public static Jutsu GetDeflagration(int deflagration)
    {
        Jutsu resultat = new Jutsu();
        int val0 = 0;
        float val1 = 0;
        int val2 = 0;
        for (int i = 1; i < (Memory.deflagrationLevel.Count - 1); i++)
        {
            Jutsu deflagration0 = Memory.deflagrationLevel[i];
            Jutsu deflagration1 = Memory.deflagrationLevel[i + 1];
            if (deflagration < deflagration0.niveau)
            {
                resultat.degat = val0 + (deflagration - deflagration0.niveau + 1) * deflagration0.degat;
                resultat.rayon = val1 + (deflagration - deflagration0.niveau + 1) * deflagration0.rayon;
                resultat.chakra = val2 + (deflagration - deflagration0.niveau + 1) * deflagration0.chakra;
                return resultat;
            }
            else if (deflagration > deflagration1.niveau)
            {
                val0 += (deflagration1.niveau - deflagration0.niveau) * deflagration0.degat;
                val1 += (deflagration1.niveau - deflagration0.niveau) * deflagration0.rayon;
                val2 += (deflagration1.niveau - deflagration0.niveau) * deflagration0.chakra;
            }
            else
            {
                // Inside the band, the offset from the band start multiplies each rate of row i.
                resultat.degat = val0 + (deflagration - deflagration0.niveau) * deflagration0.degat;
                resultat.rayon = val1 + (deflagration - deflagration0.niveau) * deflagration0.rayon;
                resultat.chakra = val2 + (deflagration - deflagration0.niveau) * deflagration0.chakra;
                return resultat;
            }
        }
        resultat.degat = val0;
        resultat.rayon = val1;
        resultat.chakra = val2;
        return resultat;
    }

    /// <summary>
    /// Single-field band walk over changerObjetLevel. Only last is written on the result, and val
    /// holds its running float total.
    /// </summary>
    public static Jutsu GetChangerObjet(int changerObjet)
    {
        Jutsu resultat = new Jutsu();
        float val = 0;
        for (int i = 1; i < (Memory.changerObjetLevel.Count - 1); i++)
        {
            Jutsu changerObjet0 = Memory.changerObjetLevel[i];
            Jutsu changerObjet1 = Memory.changerObjetLevel[i + 1];
            if (changerObjet < changerObjet0.niveau)
            {
                resultat.last = val + (changerObjet - changerObjet0.niveau + 1) * changerObjet0.last;
                return resultat;
            }
            else if (changerObjet > changerObjet1.niveau)
            {
                // Adds the full band at row i's rate for last.
                val += (changerObjet1.niveau - changerObjet0.niveau) * changerObjet0.last;
            }
            else
            {
                resultat.last = val + (changerObjet - changerObjet0.niveau) * changerObjet0.last;
                return resultat;
            }
        }
        resultat.last = val;
        return resultat;
    }

    /// <summary>
    /// Band walk over multishootLevel producing speed (float total), last (float total) and chakra
    /// (int total).
    /// </summary>
    public static Jutsu GetMultiShoot(int multishoot)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        float val1 = 0;
        int val2 = 0;
        for (int i = 1; i < (Memory.multishootLevel.Count - 1); i++)
        {
            Jutsu multishoot0 = Memory.multishootLevel[i];
            Jutsu multishoot1 = Memory.multishootLevel[i + 1];
            if (multishoot < multishoot0.niveau)
            {
                resultat.speed = val0 + (multishoot - multishoot0.niveau + 1) * multishoot0.speed;
                resultat.last = val1 + (multishoot - multishoot0.niveau + 1) * multishoot0.last;
                resultat.chakra = val2 + (multishoot - multishoot0.niveau + 1) * multishoot0.chakra;
                return resultat;
            }
            else if (multishoot > multishoot1.niveau)
            {
                val0 += (multishoot1.niveau - multishoot0.niveau) * multishoot0.speed;
                val1 += (multishoot1.niveau - multishoot0.niveau) * multishoot0.last;
                val2 += (multishoot1.niveau - multishoot0.niveau) * multishoot0.chakra;
            }
            else
            {
                resultat.speed = val0 + (multishoot - multishoot0.niveau) * multishoot0.speed;
                resultat.last = val1 + (multishoot - multishoot0.niveau) * multishoot0.last;
                resultat.chakra = val2 + (multishoot - multishoot0.niveau) * multishoot0.chakra;
                return resultat;
            }
        }
        // Levels beyond the last row's niveau give the totals reached at that niveau.
        resultat.speed = val0;
        resultat.last = val1;
        resultat.chakra = val2;
        return resultat;
    }

    /// <summary>
    /// Band walk over invisiblemanLevel producing val2 and last. The rows' val2 field is used as a
    /// per-level rate here, as in GetForce, but without GetForce's base from row 0 and its growth
    /// past the last row.
    /// </summary>
    public static Jutsu GetInvisibleMan(int invisibleman)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        float val1 = 0;
        for (int i = 1; i < (Memory.invisiblemanLevel.Count - 1); i++)
        {
            Jutsu invisibleman0 = Memory.invisiblemanLevel[i];
            Jutsu invisibleman1 = Memory.invisiblemanLevel[i + 1];
            if (invisibleman < invisibleman0.niveau)
            {
                // Row 1 alone decides this value: the factor (level - niveau + 1) is 0 just below
                // its niveau.
                resultat.val2 = val0 + (invisibleman - invisibleman0.niveau + 1) * invisibleman0.val2;
                resultat.last = val1 + (invisibleman - invisibleman0.niveau + 1) * invisibleman0.last;
                return resultat;
            }
            else if (invisibleman > invisibleman1.niveau)
            {
                val0 += (invisibleman1.niveau - invisibleman0.niveau) * invisibleman0.val2;
                val1 += (invisibleman1.niveau - invisibleman0.niveau) * invisibleman0.last;
            }
            else
            {
                resultat.val2 = val0 + (invisibleman - invisibleman0.niveau) * invisibleman0.val2;
                resultat.last = val1 + (invisibleman - invisibleman0.niveau) * invisibleman0.last;
                return resultat;
            }
        }
        resultat.val2 = val0;
        resultat.last = val1;
        return resultat;
    }

    /// <summary>
    /// Band walk over resistanceExplosionLevel producing reduc and last, both summed as floats in
    /// val0 and val1.
    /// </summary>
    public static Jutsu GetResistanceExplosion(int resistanceExplosion)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        float val1 = 0;
        for (int i = 1; i < (Memory.resistanceExplosionLevel.Count - 1); i++)
        {
            Jutsu resistanceExplosion0 = Memory.resistanceExplosionLevel[i];
            Jutsu resistanceExplosion1 = Memory.resistanceExplosionLevel[i + 1];
            if (resistanceExplosion < resistanceExplosion0.niveau)
            {
                resultat.reduc = val0 + (resistanceExplosion - resistanceExplosion0.niveau + 1) * resistanceExplosion0.reduc;
                resultat.last = val1 + (resistanceExplosion - resistanceExplosion0.niveau + 1) * resistanceExplosion0.last;
                return resultat;
            }
            else if (resistanceExplosion > resistanceExplosion1.niveau)
            {
                val0 += (resistanceExplosion1.niveau - resistanceExplosion0.niveau) * resistanceExplosion0.reduc;
                val1 += (resistanceExplosion1.niveau - resistanceExplosion0.niveau) * resistanceExplosion0.last;
            }
            else
            {
                resultat.reduc = val0 + (resistanceExplosion - resistanceExplosion0.niveau) * resistanceExplosion0.reduc;
                resultat.last = val1 + (resistanceExplosion - resistanceExplosion0.niveau) * resistanceExplosion0.last;
                return resultat;
            }
        }
        resultat.reduc = val0;
        resultat.last = val1;
        return resultat;
    }

    /// <summary>
    /// Same two fields and arithmetic as GetResistanceExplosion, over transformationAqueuseLevel:
    /// reduc in val0 and last in val1.
    /// </summary>
    public static Jutsu GetTransformationAqueuse(int transformationAqueuse)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        float val1 = 0;
        for (int i = 1; i < (Memory.transformationAqueuseLevel.Count - 1); i++)
        {
            Jutsu transformationAqueuse0 = Memory.transformationAqueuseLevel[i];
            Jutsu transformationAqueuse1 = Memory.transformationAqueuseLevel[i + 1];
            if (transformationAqueuse < transformationAqueuse0.niveau)
            {
                resultat.reduc = val0 + (transformationAqueuse - transformationAqueuse0.niveau + 1) * transformationAqueuse0.reduc;
                resultat.last = val1 + (transformationAqueuse - transformationAqueuse0.niveau + 1) * transformationAqueuse0.last;
                return resultat;
            }
            else if (transformationAqueuse > transformationAqueuse1.niveau)
            {
                val0 += (transformationAqueuse1.niveau - transformationAqueuse0.niveau) * transformationAqueuse0.reduc;
                val1 += (transformationAqueuse1.niveau - transformationAqueuse0.niveau) * transformationAqueuse0.last;
            }
            else
            {
                resultat.reduc = val0 + (transformationAqueuse - transformationAqueuse0.niveau) * transformationAqueuse0.reduc;
                resultat.last = val1 + (transformationAqueuse - transformationAqueuse0.niveau) * transformationAqueuse0.last;
                return resultat;
            }
        }
        // With fewer than three rows, both reduc and last stay 0.
        resultat.reduc = val0;
        resultat.last = val1;
        return resultat;
    }
    /// <summary>
    /// Four-field band walk over phoenixLevel. val0 (int) sums degat, val1 (float) rayon, val2
    /// (int) chakra and val3 (float) distance.
    /// </summary>
    public static Jutsu GetPhoenix(int phoenix)
    {
        Jutsu resultat = new Jutsu();
        int val0 = 0;
        float val1 = 0;
        int val2 = 0;
        float val3 = 0;
        for (int i = 1; i < (Memory.phoenixLevel.Count - 1); i++)
        {
            Jutsu phoenix0 = Memory.phoenixLevel[i];
            Jutsu phoenix1 = Memory.phoenixLevel[i + 1];
            if (phoenix < phoenix0.niveau)
            {
                resultat.degat = val0 + (phoenix - phoenix0.niveau + 1) * phoenix0.degat;
                resultat.rayon = val1 + (phoenix - phoenix0.niveau + 1) * phoenix0.rayon;
                resultat.chakra = val2 + (phoenix - phoenix0.niveau + 1) * phoenix0.chakra;
                resultat.distance = val3 + (phoenix - phoenix0.niveau + 1) * phoenix0.distance;
                return resultat;
            }
            else if (phoenix > phoenix1.niveau)
            {
                // All four totals advance through the same band width, so a single niveau list
                // governs damage, radius, cost and distance together.
                val0 += (phoenix1.niveau - phoenix0.niveau) * phoenix0.degat;
                val1 += (phoenix1.niveau - phoenix0.niveau) * phoenix0.rayon;
                val2 += (phoenix1.niveau - phoenix0.niveau) * phoenix0.chakra;
                val3 += (phoenix1.niveau - phoenix0.niveau) * phoenix0.distance;
            }
            else
            {
                resultat.degat = val0 + (phoenix - phoenix0.niveau) * phoenix0.degat;
                resultat.rayon = val1 + (phoenix - phoenix0.niveau) * phoenix0.rayon;
                resultat.chakra = val2 + (phoenix - phoenix0.niveau) * phoenix0.chakra;
                resultat.distance = val3 + (phoenix - phoenix0.niveau) * phoenix0.distance;
                return resultat;
            }
        }
        resultat.degat = val0;
        resultat.rayon = val1;
        resultat.chakra = val2;
        resultat.distance = val3;
        return resultat;
    }
    /// <summary>
    /// Four-field band walk over vagueLevel. val0 (int) sums degat, val1 (float) speed, val2 (int)
    /// chakra and val3 (float) distance.
    /// </summary>
    public static Jutsu GetVague(int vague)
    {
        Jutsu resultat = new Jutsu();
        int val0 = 0;
        float val1 = 0;
        int val2 = 0;
        float val3 = 0;
        for (int i = 1; i < (Memory.vagueLevel.Count - 1); i++)
        {
            Jutsu vague0 = Memory.vagueLevel[i];
            Jutsu vague1 = Memory.vagueLevel[i + 1];
            if (vague < vague0.niveau)
            {
                resultat.degat = val0 + (vague - vague0.niveau + 1) * vague0.degat;
                resultat.speed = val1 + (vague - vague0.niveau + 1) * vague0.speed;
                resultat.chakra = val2 + (vague - vague0.niveau + 1) * vague0.chakra;
                resultat.distance = val3 + (vague - vague0.niveau + 1) * vague0.distance;
                return resultat;
            }
            else if (vague > vague1.niveau)
            {
                val0 += (vague1.niveau - vague0.niveau) * vague0.degat;
                val1 += (vague1.niveau - vague0.niveau) * vague0.speed;
                val2 += (vague1.niveau - vague0.niveau) * vague0.chakra;
                val3 += (vague1.niveau - vague0.niveau) * vague0.distance;
            }
            else
            {
                // Inside the band, each field is its total so far plus the band offset times row
                // i's rate.
                resultat.degat = val0 + (vague - vague0.niveau) * vague0.degat;
                resultat.speed = val1 + (vague - vague0.niveau) * vague0.speed;
                resultat.chakra = val2 + (vague - vague0.niveau) * vague0.chakra;
                resultat.distance = val3 + (vague - vague0.niveau) * vague0.distance;
                return resultat;
            }
        }
        resultat.degat = val0;
        resultat.speed = val1;
        resultat.chakra = val2;
        resultat.distance = val3;
        return resultat;
    }
    /// <summary>
    /// Five-field band walk over pieuxLevel. val0 (int) sums degat, val1 and val2 (floats) largeur
    /// and longueur, val3 (int) chakra and val4 (float) distance.
    /// </summary>
    public static Jutsu GetPieux(int pieux)
    {
        Jutsu resultat = new Jutsu();
        int val0 = 0;
        float val1 = 0;
        float val2 = 0;
        int val3 = 0;
        float val4 = 0;
        for (int i = 1; i < (Memory.pieuxLevel.Count - 1); i++)
        {
            Jutsu pieux0 = Memory.pieuxLevel[i];
            Jutsu pieux1 = Memory.pieuxLevel[i + 1];
            if (pieux < pieux0.niveau)
            {
                resultat.degat = val0 + (pieux - pieux0.niveau + 1) * pieux0.degat;
                resultat.largeur = val1 + (pieux - pieux0.niveau + 1) * pieux0.largeur;
                resultat.longueur = val2 + (pieux - pieux0.niveau + 1) * pieux0.longueur;
                resultat.chakra = val3 + (pieux - pieux0.niveau + 1) * pieux0.chakra;
                resultat.distance = val4 + (pieux - pieux0.niveau + 1) * pieux0.distance;
                return resultat;
            }
            else if (pieux > pieux1.niveau)
            {
                // Every field in a band uses the same width, (row i+1's niveau - row i's niveau).
                val0 += (pieux1.niveau - pieux0.niveau) * pieux0.degat;
                val1 += (pieux1.niveau - pieux0.niveau) * pieux0.largeur;
                val2 += (pieux1.niveau - pieux0.niveau) * pieux0.longueur;
                val3 += (pieux1.niveau - pieux0.niveau) * pieux0.chakra;
                val4 += (pieux1.niveau - pieux0.niveau) * pieux0.distance;
            }
            else
            {
                resultat.degat = val0 + (pieux - pieux0.niveau) * pieux0.degat;
                resultat.largeur = val1 + (pieux - pieux0.niveau) * pieux0.largeur;
                resultat.longueur = val2 + (pieux - pieux0.niveau) * pieux0.longueur;
                resultat.chakra = val3 + (pieux - pieux0.niveau) * pieux0.chakra;
                resultat.distance = val4 + (pieux - pieux0.niveau) * pieux0.distance;
                return resultat;
            }
        }
        resultat.degat = val0;
        resultat.largeur = val1;
        resultat.longueur = val2;
        resultat.chakra = val3;
        resultat.distance = val4;
        return resultat;
    }
    /// <summary>
    /// Band walk over teleportationLevel producing distance (float total val0), the rows' val1
    /// field (int total val1) and chakra (int total val2).
    /// </summary>
    public static Jutsu GetTeleportation(int teleportation)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        int val2 = 0;
        for (int i = 1; i < (Memory.teleportationLevel.Count - 1); i++)
        {
            Jutsu teleportation0 = Memory.teleportationLevel[i];
            Jutsu teleportation1 = Memory.teleportationLevel[i + 1];
            if (teleportation < teleportation0.niveau)
            {
                resultat.distance = val0 + (teleportation - teleportation0.niveau + 1) * teleportation0.distance;
                // The local val1 and the field val1 share a name but are different things: the
                // local is the running total and the field is the rate or result.
                resultat.val1 = val1 + (teleportation - teleportation0.niveau + 1) * teleportation0.val1;
                resultat.chakra = val2 + (teleportation - teleportation0.niveau + 1) * teleportation0.chakra;
                return resultat;
            }
            else if (teleportation > teleportation1.niveau)
            {
                val0 += (teleportation1.niveau - teleportation0.niveau) * teleportation0.distance;
                val1 += (teleportation1.niveau - teleportation0.niveau) * teleportation0.val1;
                val2 += (teleportation1.niveau - teleportation0.niveau) * teleportation0.chakra;
            }
            else
            {
                resultat.distance = val0 + (teleportation - teleportation0.niveau) * teleportation0.distance;
                resultat.val1 = val1 + (teleportation - teleportation0.niveau) * teleportation0.val1;
                resultat.chakra = val2 + (teleportation - teleportation0.niveau) * teleportation0.chakra;
                return resultat;
            }
        }
        resultat.distance = val0;
        resultat.val1 = val1;
        resultat.chakra = val2;
        return resultat;
    }
    /// <summary>
    /// Band walk over tornadeLevel producing degat, distance, chakra and the val2 field. The degat
    /// total val0 is kept as a float.
    /// </summary>
    public static Jutsu GetTornade(int tornade)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        float val1 = 0;
        int val2 = 0;
        float val3 = 0;
        for (int i = 1; i < (Memory.tornadeLevel.Count - 1); i++)
        {
            Jutsu tornade0 = Memory.tornadeLevel[i];
            Jutsu tornade1 = Memory.tornadeLevel[i + 1];
            if (tornade < tornade0.niveau)
            {
                // The cast truncates the float sum toward zero only when the value is stored, so
                // no rounding builds up band by band.
                resultat.degat = (int)(val0 + (tornade - tornade0.niveau + 1) * tornade0.degat);
                resultat.distance = val1 + (tornade - tornade0.niveau + 1) * tornade0.distance;
                resultat.chakra = val2 + (tornade - tornade0.niveau + 1) * tornade0.chakra;
                resultat.val2 = val3 + (tornade - tornade0.niveau + 1) * tornade0.val2;
                return resultat;
            }
            else if (tornade > tornade1.niveau)
            {
                // The degat total stays in float here, so the truncation happens once, at the end.
                val0 += (tornade1.niveau - tornade0.niveau) * tornade0.degat;
                val1 += (tornade1.niveau - tornade0.niveau) * tornade0.distance;
                val2 += (tornade1.niveau - tornade0.niveau) * tornade0.chakra;
                val3 += (tornade1.niveau - tornade0.niveau) * tornade0.val2;
            }
            else
            {
                resultat.degat = (int)(val0 + (tornade - tornade0.niveau) * tornade0.degat);
                resultat.distance = val1 + (tornade - tornade0.niveau) * tornade0.distance;
                resultat.chakra = val2 + (tornade - tornade0.niveau) * tornade0.chakra;
                resultat.val2 = val3 + (tornade - tornade0.niveau) * tornade0.val2;
                return resultat;
            }
        }
        // The float total is truncated here as in the other return paths.
        resultat.degat = (int)val0;
        resultat.distance = val1;
        resultat.chakra = val2;
        resultat.val2 = val3;
        return resultat;
    }
    /// <summary>
    /// Five-field band walk over kamiRaijinLevel. The totals are not in field order: val4 sums
    /// last, val3 speed, val0 rayon, val1 chakra (int) and val2 distance. Any new field must keep
    /// its total paired the same way in all three branches.
    /// </summary>
    public static Jutsu GetKamiRaijin(int kami)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        float val2 = 0;
        float val3 = 0;
        float val4 = 0;
        for (int i = 1; i < (Memory.kamiRaijinLevel.Count - 1); i++)
        {
            Jutsu kami0 = Memory.kamiRaijinLevel[i];
            Jutsu kami1 = Memory.kamiRaijinLevel[i + 1];
            // Only the first pass can take this branch, with every total still 0.
            if (kami < kami0.niveau)
            {
                resultat.last = val4 + (kami - kami0.niveau + 1) * kami0.last;
                resultat.speed = val3 + (kami - kami0.niveau + 1) * kami0.speed;
                resultat.rayon = val0 + (kami - kami0.niveau + 1) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau + 1) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau + 1) * kami0.distance;
                return resultat;
            }
            else if (kami > kami1.niveau)
            {
                // Full band: the width times each rate of row i, added to each field's own total.
                val4 += (kami1.niveau - kami0.niveau) * kami0.last;
                val3 += (kami1.niveau - kami0.niveau) * kami0.speed;
                val0 += (kami1.niveau - kami0.niveau) * kami0.rayon;
                val1 += (kami1.niveau - kami0.niveau) * kami0.chakra;
                val2 += (kami1.niveau - kami0.niveau) * kami0.distance;
            }
            else
            {
                resultat.last = val4 + (kami - kami0.niveau) * kami0.last;
                resultat.speed = val3 + (kami - kami0.niveau) * kami0.speed;
                resultat.rayon = val0 + (kami - kami0.niveau) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau) * kami0.distance;
                return resultat;
            }
        }
        resultat.last = val4;
        resultat.speed = val3;
        resultat.rayon = val0;
        resultat.chakra = val1;
        resultat.distance = val2;
        return resultat;
    }
    /// <summary>
    /// Same five fields, total pairing and arithmetic as GetKamiRaijin, read from
    /// kamiSarutahikoLevel instead.
    /// </summary>
    public static Jutsu GetKamiSarutahiko(int kami)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        float val2 = 0;
        float val3 = 0;
        float val4 = 0;
        for (int i = 1; i < (Memory.kamiSarutahikoLevel.Count - 1); i++)
        {
            Jutsu kami0 = Memory.kamiSarutahikoLevel[i];
            Jutsu kami1 = Memory.kamiSarutahikoLevel[i + 1];
            if (kami < kami0.niveau)
            {
                resultat.last = val4 + (kami - kami0.niveau + 1) * kami0.last;
                resultat.speed = val3 + (kami - kami0.niveau + 1) * kami0.speed;
                resultat.rayon = val0 + (kami - kami0.niveau + 1) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau + 1) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau + 1) * kami0.distance;
                return resultat;
            }
            else if (kami > kami1.niveau)
            {
                val4 += (kami1.niveau - kami0.niveau) * kami0.last;
                val3 += (kami1.niveau - kami0.niveau) * kami0.speed;
                val0 += (kami1.niveau - kami0.niveau) * kami0.rayon;
                val1 += (kami1.niveau - kami0.niveau) * kami0.chakra;
                val2 += (kami1.niveau - kami0.niveau) * kami0.distance;
            }
            else
            {
                // Inside the band, each total plus the offset from row i's niveau times row i's
                // rate.
                resultat.last = val4 + (kami - kami0.niveau) * kami0.last;
                resultat.speed = val3 + (kami - kami0.niveau) * kami0.speed;
                resultat.rayon = val0 + (kami - kami0.niveau) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau) * kami0.distance;
                return resultat;
            }
        }
        resultat.last = val4;
        resultat.speed = val3;
        resultat.rayon = val0;
        resultat.chakra = val1;
        resultat.distance = val2;
        return resultat;
    }
    /// <summary>
    /// Four-field band walk over kamiFujinLevel. val3 sums last, val0 rayon, val1 chakra (int) and
    /// val2 distance; there is no speed field.
    /// </summary>
    public static Jutsu GetKamiFujin(int kami)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        float val2 = 0;
        float val3 = 0;
        for (int i = 1; i < (Memory.kamiFujinLevel.Count - 1); i++)
        {
            Jutsu kami0 = Memory.kamiFujinLevel[i];
            Jutsu kami1 = Memory.kamiFujinLevel[i + 1];
            // First-pass-only branch; the totals it reads are still 0.
            if (kami < kami0.niveau)
            { 
                resultat.last = val3 + (kami - kami0.niveau + 1) * kami0.last;
                resultat.rayon = val0 + (kami - kami0.niveau + 1) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau + 1) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau + 1) * kami0.distance;
                return resultat;
            }
            else if (kami > kami1.niveau)
            {
                val3 += (kami1.niveau - kami0.niveau) * kami0.last;
                val0 += (kami1.niveau - kami0.niveau) * kami0.rayon;
                val1 += (kami1.niveau - kami0.niveau) * kami0.chakra;
                val2 += (kami1.niveau - kami0.niveau) * kami0.distance;
            }
            else
            { 
                resultat.last = val3 + (kami - kami0.niveau) * kami0.last;
                resultat.rayon = val0 + (kami - kami0.niveau) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau) * kami0.distance;
                return resultat;
            }
        }
        // Past the last threshold, each field holds the value it reached at the last row's niveau.
        resultat.last = val3;
        resultat.rayon = val0;
        resultat.chakra = val1;
        resultat.distance = val2;
        return resultat;
    }
    /// <summary>
    /// Five-field band walk over kamiSusanooLevel. val4 sums last, val2 (int) the rows' val1 field,
    /// val0 rayon, val1 (int) chakra and val3 distance. The local val1 and the field val1 here are
    /// not paired.
    /// </summary>
    public static Jutsu GetKamiSusanoo(int kami)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        int val2 = 0;
        float val3 = 0;
        float val4 = 0;
        for (int i = 1; i < (Memory.kamiSusanooLevel.Count - 1); i++)
        {
            Jutsu kami0 = Memory.kamiSusanooLevel[i];
            Jutsu kami1 = Memory.kamiSusanooLevel[i + 1];
            if (kami < kami0.niveau)
            {
                resultat.last = val4 + (kami - kami0.niveau + 1) * kami0.last;
                resultat.val1 = val2 + (kami - kami0.niveau + 1) * kami0.val1;
                resultat.rayon = val0 + (kami - kami0.niveau + 1) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau + 1) * kami0.chakra;
                resultat.distance = val3 + (kami - kami0.niveau + 1) * kami0.distance;
                return resultat;
            }
            else if (kami > kami1.niveau)
            {
                // Every total grows by the full band before the walk moves to the next row.
                val4 += (kami1.niveau - kami0.niveau) * kami0.last;
                val2 += (kami1.niveau - kami0.niveau) * kami0.val1;
                val0 += (kami1.niveau - kami0.niveau) * kami0.rayon;
                val1 += (kami1.niveau - kami0.niveau) * kami0.chakra;
                val3 += (kami1.niveau - kami0.niveau) * kami0.distance;
            }
            else
            {
                resultat.last = val4 + (kami - kami0.niveau) * kami0.last;
                resultat.val1 = val2 + (kami - kami0.niveau) * kami0.val1;
                resultat.rayon = val0 + (kami - kami0.niveau) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau) * kami0.chakra;
                resultat.distance = val3 + (kami - kami0.niveau) * kami0.distance;
                return resultat;
            }
        }
        resultat.last = val4;
        resultat.val1 = val2;
        resultat.rayon = val0;
        resultat.chakra = val1;
        resultat.distance = val3;
        return resultat;
    }
    /// <summary>
    /// Five-field band walk over kamiKagutsuchiLevel. The accumulating branch pairs val4 with last,
    /// val3 with reduc, val0 with rayon, val1 (int) with chakra and val2 with distance.
    /// </summary>
    public static Jutsu GetKamiKagutsuchi(int kami)
    {
        Jutsu resultat = new Jutsu();
        float val0 = 0;
        int val1 = 0;
        float val2 = 0;
        float val3 = 0;
        float val4 = 0;
        for (int i = 1; i < (Memory.kamiKagutsuchiLevel.Count - 1); i++)
        {
            Jutsu kami0 = Memory.kamiKagutsuchiLevel[i];
            Jutsu kami1 = Memory.kamiKagutsuchiLevel[i + 1];
            // Like every "below" branch here, this runs only on the first pass, when all totals
            // are still 0. Only the (level - row1.niveau + 1) × rate terms contribute.
            if (kami < kami0.niveau)
            {
                resultat.last = val3 + (kami - kami0.niveau + 1) * kami0.last;
                resultat.reduc = val3 + (kami - kami0.niveau + 1) * kami0.reduc;
                resultat.rayon = val0 + (kami - kami0.niveau + 1) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau + 1) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau + 1) * kami0.distance;
                return resultat;
            }
            else if (kami > kami1.niveau)
            {
                val4 += (kami1.niveau - kami0.niveau) * kami0.last;
                val3 += (kami1.niveau - kami0.niveau) * kami0.reduc;
                val0 += (kami1.niveau - kami0.niveau) * kami0.rayon;
                val1 += (kami1.niveau - kami0.niveau) * kami0.chakra;
                val2 += (kami1.niveau - kami0.niveau) * kami0.distance;
            }
            else
            {
                // Inside the band, totals follow the same pairing as the accumulating branch
                // above.
                resultat.last = val4 + (kami - kami0.niveau) * kami0.last;
                resultat.reduc = val3 + (kami - kami0.niveau) * kami0.reduc;
                resultat.rayon = val0 + (kami - kami0.niveau) * kami0.rayon;
                resultat.chakra = val1 + (kami - kami0.niveau) * kami0.chakra;
                resultat.distance = val2 + (kami - kami0.niveau) * kami0.distance;
                return resultat;
            }
        }
        // Totals at the last row's niveau are returned unchanged for any higher level.
        resultat.last = val4;
        resultat.reduc = val3;
        resultat.rayon = val0;
        resultat.chakra = val1;
        resultat.distance = val2;
        return resultat;
    }
    /// <summary>
    /// Finds the current level row for an experience total. It first subtracts grade times the val1
    /// threshold of the second-to-last row, then picks the row just before the first threshold the
    /// remaining experience has not reached. Example with val1 thresholds 0, 100, 250 and 500 and
    /// grade 1: 250 is subtracted, so 400 becomes 150. The first threshold above 150 is 250, and
    /// the 100 row is returned.
    /// </summary>
    public static Jutsu GetNiveau(double experience, int grade)
    {
        int i;
        Jutsu experience0 = new Jutsu();
        Jutsu experience1 = new Jutsu();
        Jutsu experience2 = new Jutsu();

        // Reading the second-to-last row requires the table to hold at least two rows.
        experience0 = Memory.experienceLevel[Memory.experienceLevel.Count - 2];

        // Grade 0 leaves the experience unchanged. Each extra grade removes one more copy of that
        // row's val1.
        experience -= grade* experience0.val1;
        

        // Rows are expected in rising val1 order. The first threshold strictly above the remaining
        // experience marks the next level, so the current level is the row before it.
        for (i=0; i < Memory.experienceLevel.Count; i++)
        {
            experience0 = Memory.experienceLevel[i];

            if(experience < experience0.val1)
            {
                // When even row 0's threshold exceeds the experience, for example when it is
                // negative after the grade subtraction, row 0 itself is taken as the level.
                if(i>0)
                {
                    experience1 = Memory.experienceLevel[i-1];
                }
                else
                {
                    experience1= Memory.experienceLevel[0];
                }
                // A new Jutsu carrying only val1, name and niveau from the chosen row. Its other
                // fields hold a newly constructed Jutsu's values.
                experience2.val1 = experience1.val1;
                experience2.name = experience1.name;
                experience2.niveau = experience1.niveau;
               
              return experience2;
            }
        }

        // No threshold exceeded the experience. Here i equals Count, so the last row is the level.
        if (i > 0)
        {
            experience1 = Memory.experienceLevel[i - 1];
        }
        else
        {
            experience1 = Memory.experienceLevel[0];
        }
        experience2.val1 = experience1.val1;
        experience2.name = experience1.name;
        experience2.niveau = experience1.niveau;

        return experience2;
    }
    /// <summary>
    /// Uses the same grade subtraction and scan as GetNiveau, but returns the row whose threshold
    /// is the first one not yet reached. With GetNiveau's example, 150 returns the 250 row. When
    /// the experience reaches every threshold, it falls back to the last row, so at the top of the
    /// table it gives the same level as GetNiveau.
    /// </summary>
    public static Jutsu GetNextNiveau(double experience, int grade)
    {
        int i;
        Jutsu experience0 = new Jutsu();
        Jutsu experience1 = new Jutsu();
        Jutsu experience2 = new Jutsu();

        experience0 = Memory.experienceLevel[Memory.experienceLevel.Count - 2];
        // Must stay identical to GetNiveau's subtraction, or the current and next levels would be
        // measured against different experience values.
        experience -= grade * experience0.val1;

        for (i = 0; i < Memory.experienceLevel.Count; i++)
        {
            experience0 = Memory.experienceLevel[i];

            if (experience < experience0.val1)
            {
                // Returns the list entry as read, with all its fields, not just the three fields
                // that the fallback below fills in.
                return experience0;
            }
        }

        // Every threshold has been reached, so there is no further row. The last row is returned
        // as both the current and the next level.
        if (i > 0)
        {
            experience1 = Memory.experienceLevel[i - 1];
        }
        else
        {
            experience1 = Memory.experienceLevel[0];
        }
        experience2.val1 = experience1.val1;
        experience2.name = experience1.name;
        experience2.niveau = experience1.niveau;

        return experience2;
    }
    
}
