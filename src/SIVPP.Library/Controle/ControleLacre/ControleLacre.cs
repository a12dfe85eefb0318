/*
 * Numbering-control record for lacre, loaded by Id and saved by ControleBase through the
 * SIVPP_ControleLacre_Get and SIVPP_ControleLacre_Update procedures.
 */
using System;

namespace SIVPP.Library.Controle.ControleLacre
{
    [Serializable()]
    public class ControleLacre : ControleBase<ControleLacre>
    {
        private ControleLacre()
        { /* require use of factory methods */ }

        public static ControleLacre Get(Guid id)
        {
            return Fetch(id);
        }

        protected override string Procedimento
        {
            get { return "SIVPP_ControleLacre"; }
        }
    }
}
