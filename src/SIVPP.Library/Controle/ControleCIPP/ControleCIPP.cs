/*
 * Numbering-control record for CIPP, loaded by Id and saved by ControleBase through the
 * SIVPP_ControleCIPP_Get and SIVPP_ControleCIPP_Update procedures.
 */
using System;

namespace SIVPP.Library.Controle.ControleCIPP
{
    [Serializable()]
    public class ControleCIPP : ControleBase<ControleCIPP>
    {
        private ControleCIPP()
        { /* require use of factory methods */ }

        public static ControleCIPP Get(Guid id)
        {
            return Fetch(id);
        }

        protected override string Procedimento
        {
            get { return "SIVPP_ControleCIPP"; }
        }
    }
}
