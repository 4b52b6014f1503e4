/*
 * Persisted cluster record that NHibernate loads and saves through the fluent map below. It holds
 * an ID, a holding duration, a carrier, an occupied way, and two comma-separated strings of vertex
 * and edge numbers. The strings are stored as text, and the unmapped list properties parse them on
 * every read. The properties are virtual so NHibernate can proxy the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentNHibernate.Mapping;

namespace MixTraffic
{
    class CommonCluster
    {
        protected internal virtual string ID
        {
            get;
            set;
        }

        protected internal virtual int HoldingDuration
        {
            get;
            set;
        }

        protected internal virtual int Carrier
        {
            get;
            set;
        }

        protected internal virtual string WorkVertices
        {
            get;
            set;
        }

        protected internal virtual string Edges
        {
            get;
            set;
        }

        protected internal virtual int OccupiedWay
        {
            get;
            set;
        }

        /// <summary>
        /// Parses WorkVertices on every access into distinct integers in first-seen order. Pieces
        /// that fail int.TryParse are skipped. A null string makes Split throw, and the empty catch
        /// turns that into an empty list. Example: "3, 5,x,3" gives [3, 5], because TryParse
        /// accepts the surrounding space and the second 3 is a duplicate.
        /// </summary>
        public virtual List<int> WorkVertxInts
        {
            get
            {
                List<int> result = new List<int>();
                try
                {
                    string[] parts = WorkVertices.Split(new char[] { ',' });
                    foreach (string part in parts)
                    {
                        int value;
                        if (int.TryParse(part, out value) && !result.Contains(value))
                        {
                            result.Add(value);
                        }
                    }
                }
                catch
                {
                }
                return result;
            }
        }

        /// <summary>
        /// Same parsing as WorkVertxInts, applied to Edges.
        /// </summary>
        public virtual List<int> EdgeInts
        {
            get
            {
                List<int> result = new List<int>();
                try
                {
                    string[] parts = Edges.Split(new char[] { ',' });
                    foreach (string part in parts)
                    {
                        int value;
                        if (int.TryParse(part, out value) && !result.Contains(value))
                        {
                            result.Add(value);
                        }
                    }
                }
                catch
                {
                }
                return result;
            }
        }

        /// <summary>
        /// Read-only alias of OccupiedWay with no column of its own.
        /// </summary>
        public virtual int WorkingDirection
        {
            get
            {
                return OccupiedWay;
            }
        }
    }

    class MappingCommonCluster : ClassMap<CommonCluster>
    {
        public MappingCommonCluster()
        {
            Table("CommonCluster");
            // The application must assign the ID before saving; the database does not generate it.
            // Only the listed properties are columns, so the parsed lists and WorkingDirection are
            // not persisted.
            Id(m => m.ID).GeneratedBy.Assigned();
            Map(m => m.OccupiedWay);
            Map(m => m.WorkVertices);
            Map(m => m.Edges);
            Map(m => m.HoldingDuration);
            Map(m => m.Carrier);
        }
    }
}
