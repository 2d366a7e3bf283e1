using System;

namespace AltaRex
{
    //===================================================================================
    /// <summary>
    /// Met à disposition des outils pour le calcul de droite
    /// </summary>
    //===================================================================================
    public class FCLineCalculator
    {
        //! Le delegate qui permet de récupérer les point qui composent la droite
        public interface IDrawLineCallBack
        {
            void AddPoint(int nX, int nY);
        }
        //! Affiche la droite en calculant le plus petit delta
        public static void CalcLine(int x0, int y0, int x1, int y1, IDrawLineCallBack cb)
        {
            int nDeltaX = x1 - x0;
            int nDeltaY = y1 - y0;
            // Pixel de départ
            cb.AddPoint(x0, y0);
            if (Math.Abs(nDeltaX) > Math.Abs(nDeltaY))
            {
                // Calcul des coeficients de la droite
                float fA = (float)nDeltaY / (float)nDeltaX;
                float fB = (float)y0 - (fA * (float)x0);
                // Affichage en boucle des pixels
                nDeltaX = (nDeltaX < 0) ? -1 : 1;
                while (x0 != x1)
                {
                    x0 += nDeltaX;
                    cb.AddPoint(x0, (int)Math.Round(fA * x0 + fB));
                }
            }
            else
            {
                if (nDeltaY == 0)
                    return;
                // Calcul des coeficients de la droite
                float fA = (float)nDeltaX / (float)nDeltaY;
                float fB = (float)x0 - (fA * (float)y0);
                // Affichage en boucle des pixels
                nDeltaY = (nDeltaY < 0) ? -1 : 1;
                while (y0 != y1)
                {
                    y0 += nDeltaY;
                    cb.AddPoint((int)Math.Round(fA * y0 + fB), y0);
                }
            }
        }
        //! Dessine la droite en calculant en fonction de la largeure
        public static void CalcIsoLine(int x0, int y0, int x1, int y1, IDrawLineCallBack cb)
        {
            if (x0 == x1)
            {
                // Droite verticalle
                int p_step_y = (y0 < y1 ? 1 : -1);
                for (int y = y0; y != y1; y += p_step_y)
                {
                    cb.AddPoint(x0, y); // Affiche le point de la droite
                }
                cb.AddPoint(x0, y1);
            }
            else
            {
                // Droite inclinée
                int p_step_x = (x0 < x1 ? 1 : -1);
                int p_step_y = (y0 < y1 ? p_step_x : p_step_x * -1);
                int p_xref = x0 / 2;
                for (int x = x0; x != x1; x += p_step_x)
                {
                    cb.AddPoint(x, y0 + ((x / 2) - p_xref) * p_step_y); // Affiche le point de la droite
                }
                cb.AddPoint(x1, y0 + ((x1 / 2) - p_xref) * p_step_y);
            }
        }
    }
}
