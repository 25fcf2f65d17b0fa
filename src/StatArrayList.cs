using System;
using System.Collections.Generic;
using System.Collections;

namespace DaldaDor
{
    /// <summary>
    /// ArrayList cu statistici metode
    /// </summary>
    public class StatArrayList: ArrayList
    {

        private int _max;
        private int _min;
        private int _minReal;
        private int _zeroValues;

        private long _sum;
        private double _avg;
        private int _nr;
        private int[] _fa;
        private double[] _fr;
        private double[] _centrul;
        private int interval;
        /// <summary>
        /// Creeaza un obiect statistic dat cand ArrayList-ul de intrare si numarul de intervale.
        /// </summary>
        /// <param name="al">ArrayList-ul de intrare cu valorile de rulat statistica</param>
        /// <param name="nr_of_intervals">Numarul de Intervale pentru statistica</param>
        public StatArrayList(ArrayList al, int nr_of_intervals)
        {
            // This list holds a copy of the input. Every element must be a boxed int, because each
            // one is unboxed with (int) below.
            this.Clear();
            this.AddRange(al);
            _nr = nr_of_intervals;
            _fa = new int[_nr];
            _fr = new double[_nr];
            _centrul = new double[_nr];

            // These are sentinels for the scan, and the first element replaces both.
            _max = -1;
            _min = 100000000;
            
            _zeroValues = 0;
            _sum = 0;

            for (int i = 0; i <= al.Count - 1; i++)
            {
                if ((int)al[i] < _min) _min = (int)al[i];
                if ((int)al[i] > _max) _max = (int)al[i];
                _sum = _sum + (int)al[i];
                if ((int)al[i] == 0) _zeroValues += 1;
            }
            _avg = (double)_sum / al.Count;
            _minReal = _min;
            // An all-zero list would give an interval of 0. Raising the maximum to 1 makes it
            // ceil(1/nr) = 1.
            if (_max == 0)
                _max = 1;

            // Ceiling makes nr intervals cover max - min. For example, min 10, max 95 and nr 4
            // give ceil(85/4) = 22, with intervals starting at 10, 32, 54 and 76.
            interval = (int)Math.Ceiling((double)(_max - _min) / _nr);
            // A single value, or all values equal and nonzero, give max - min = 0. An interval of 0
            // would leave no interval to count them in, so it becomes 1.
            if (interval == 0)
                interval = 1;

            for (int i = 0; i <= al.Count - 1; i++)
            {
                int index = (int) Math.Floor((double)((int)al[i] - _min) / interval);
                // The maximum falls one past the last interval when max - min is a multiple of the
                // interval. For example, min 0, max 100 and nr 4 give 100/25 = 4, which is clamped
                // to 3.
                if (index > _nr - 1) index = _nr - 1;
                _fa[index] = _fa[index] + 1;
                               
            }
            for (int i = 0; i <= _nr - 1; i++)
            {
                // Relative frequencies sum to 1 over all intervals.
                _fr[i] = (double)_fa[i] / al.Count;
            }

        }
        /// <summary>
        /// Creeaza un obiect statistic pe baza unui ArrayList de valori
        /// </summary>
        /// <param name="al">ArrayList-ul de valori</param>
        /// <param name="nr_of_intervals">Numarul de Interevale pentru statistica</param>
        /// <param name="withMinimZero">Daca se doreste minimul de 0</param>
        public StatArrayList(ArrayList al, int nr_of_intervals,bool withMinimZero)
        {
            this.Clear();
            this.AddRange(al);
            _nr = nr_of_intervals;
            _fa = new int[_nr];
            _fr = new double[_nr];
            _centrul = new double[_nr];

            _max = -1;
            _min = 100000000;
            
            _zeroValues = 0;
            _sum = 0;

            for (int i = 0; i <= al.Count - 1; i++)
            {
                if ((int)al[i] < _min) _min = (int)al[i];
                if ((int)al[i] > _max) _max = (int)al[i];
                _sum = _sum + (int)al[i];
                if ((int)al[i] == 0) _zeroValues += 1;
            }
            _avg = (double)_sum / al.Count;
            _minReal = _min;
            // Only the interval origin moves to 0, and _minReal keeps the scanned minimum for Min.
            // This must run before the interval is computed.
            if(withMinimZero)
                _min = 0;
            if (_max == 0)
                _max = 1;

            interval = (int)Math.Ceiling((double)(_max - _min) / _nr);
            if (interval == 0)
                interval = 1;

            for (int i = 0; i <= al.Count - 1; i++)
            {
                int index = (int)Math.Floor((double)((int)al[i] - _min) / interval);
                if (index > _nr - 1) index = _nr - 1;
                _fa[index] = _fa[index] + 1;

            }
            for (int i = 0; i <= _nr - 1; i++)
            {
                _fr[i] = (double)_fa[i] / al.Count;
            }

        }

        /// <summary>
        /// Frecventa relativa
        /// </summary>
        public double[] fr
        {
            get { return _fr; }
        }
        /// <summary>
        /// Frecventa absoluta
        /// </summary>
        public int[] fa
        {
            get { return _fa; }
        }
        /// <summary>
        /// Dimensiunea unui interval
        /// </summary>
        public int IntervalSize
        {
            get { return interval; }
        }
        /// <summary>
        /// Valoarea minima rulata din ArrayList
        /// </summary>
        public int Min
        {
            get { return _minReal; }
        }
        /// <summary>
        /// Valoare maxima rulata din ArrayList
        /// </summary>
        public int Max
        {
            get { return _max; }
        }
        /// <summary>
        /// Numarul elementelor egale cu 0 falsa 
        /// </summary>
        public int ZeroValues
        {
            get { return _zeroValues; }
        }

        /// <summary>
        /// Obtine statistica grupata
        /// </summary>
        public Stats GetStats()
        {
            // Count is this list's size. _fa and _fr were filled in the constructor and do not
            // reflect elements added later.
            if (Count > 0)
            {
                int fr_c = 0;
                // Starting below any frequency makes interval 0 the first modal candidate. The
                // strict > below keeps the earliest interval on ties.
                double max_fr = -1;
                double media_arit = 0;
                int n_Median = 0;
                double ponderata = 0;
                int n_Modal = 0;
                int n_MedianInterval = 0;
                double modal = 0;
                double mediana = 0;

                double sum_centre = 0;

                for (int i = 0; i <= _nr - 1; i++)
                {
                    // This finds the interval where the cumulative count reaches (Count+1)/2, the
                    // position n_Median below. The condition implies _fa[i] > 0, so the division
                    // below cannot be by zero.
                    if ((fr_c < (Count + 1) / 2) & (fr_c + _fa[i] >= (Count + 1) / 2))
                    {
                        n_Median = (Count + 1) / 2;
                        n_MedianInterval = i;
                        // Grouped median: the interval start plus the share of the interval needed
                        // to reach position n_Median.
                        mediana = _min + interval * i + (double)interval * (n_Median - fr_c) / _fa[i];
                    }

                    fr_c = fr_c + _fa[i];
                    // Interval midpoint. For example, _min 0 and interval 25 give 12.5, 37.5, 62.5
                    // and 87.5.
                    double centrul = _min + (double)interval * (i + 0.5f);
                    ponderata = ponderata + centrul * _fr[i];
                    sum_centre = sum_centre + centrul;
                    _centrul[i] = centrul;
                    if (_fr[i] > max_fr)
                    {
                        max_fr = _fr[i];
                        modal = centrul;
                        n_Modal = i;
                    }
                }


                // Modal Refine
                double d1;
                // Refines the mode as start + d1/(d1+d2) * interval, where d1 and d2 are the
                // differences to the previous and next interval counts. A missing neighbour counts
                // as frequency 0.
                if (n_Modal > 0)
                    d1 = _fa[n_Modal] - _fa[n_Modal - 1];
                else
                    d1 = _fa[n_Modal];

                double d2;
                if (n_Modal < _nr - 1)
                    d2 = _fa[n_Modal] - _fa[n_Modal + 1];
                else
                    d2 = _fa[n_Modal];

                modal = _min + interval * n_Modal + d1 / (d1 + d2) * interval;

                // Unweighted mean of the interval midpoints, so it does not depend on the counts.
                media_arit = sum_centre / _nr;

                double dispersia = 0;
                for (int i = 0; i <= _nr - 1; i++)
                {
                    // The weights are relative frequencies summing to 1, so this is the variance
                    // around the weighted mean with no n-1 correction.
                    dispersia = dispersia + _fr[i] * ((_centrul[i] - ponderata) * (_centrul[i] - ponderata));
                }
                double standardDeviation = Math.Sqrt(dispersia);
                // Expressed as a percentage of the weighted mean.
                double CoefVar = standardDeviation / ponderata * 100;
                double AsimCoef = 0;
                // Pearson's skewness 3(mean - median)/sd. It is left at 0 when all weight lies in
                // one interval.
                if(standardDeviation!=0)
                    AsimCoef = 3 * (ponderata - mediana) / standardDeviation;
                

                // The averages, median and modal value are truncated toward zero by the long
                // casts.
                return new Stats()
                {
                    ArithmeticAverage = (long)media_arit,
                    PonderatedAverage = (long)ponderata,
                    MedianValue = (long)mediana,
                    MedianLocation = n_Median,
                    ModalValue = (long)modal,
                    nMedian = n_MedianInterval,
                    nModal = n_Modal,
                    nCount = Count,
                    nMax = _max,
                    nMin = _min,
                    nMinReal = _minReal,
                    Dispersion = dispersia,
                    StandardDeviation = standardDeviation,
                    VariationCoefficient = CoefVar,
                    AsymmetryCoefficient = AsimCoef,
                    ZeroValues = _zeroValues

                };
            }
            else return new Stats();
        }

        /// <summary>
        /// Structura pentru Statistica Ponderata
        /// </summary>
        public struct Stats
        {
            /// <summary>
            /// Media Aritmetica
            /// </summary>
            public long ArithmeticAverage;
            /// <summary>
            /// Media Ponderata
            /// </summary>
            public long PonderatedAverage;
            /// <summary>
            /// Valoarea Modala rafinata
            /// </summary>
            public long ModalValue;
            /// <summary>
            /// Valoarea Mediana
            /// </summary>
            public long MedianValue;
            /// <summary>
            /// Locatia mediani
            /// </summary>
            public int MedianLocation;
            /// <summary>
            /// Index unitate modala
            /// </summary>
            public int nModal;
            /// <summary>
            /// Index unitate mediana
            /// </summary>
            public int nMedian;
            /// <summary>
            /// Numarul de Intrari
            /// </summary>
            public int nCount;
            /// <summary>
            /// Maximul
            /// </summary>
            public int nMax;
            /// <summary>
            /// Minimul
            /// </summary>
            public int nMin;
            /// <summary>
            /// Minimul Real cand se ruleaza cu minimul de 0
            /// </summary>
            public int nMinReal;
            /// <summary>
            /// Deviatia Standard
            /// </summary>
            public double StandardDeviation;
            /// <summary>
            /// Dipsersia
            /// </summary>
            public double Dispersion;
            /// <summary>
            /// Coeficientul de variatie
            /// </summary>
            public double VariationCoefficient;
            /// <summary>
            /// Coeficientul de Asimetrie
            /// </summary>
            public double AsymmetryCoefficient;
            /// <summary>
            /// Cate valori sunt 0
            /// </summary>
            public double ZeroValues;

        }
    }

}
