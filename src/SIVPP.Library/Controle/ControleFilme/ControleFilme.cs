/*
 * Numbering-control record for filme, loaded by Id and saved by ControleBase through the
 * SIVPP_ControleFilme_Get and SIVPP_ControleFilme_Update procedures.
 */
using System;

namespace SIVPP.Library.Controle.ControleFilme
{
    [Serializable()]
    public class ControleFilme : ControleBase<ControleFilme>
    {
        private ControleFilme()
        { /* require use of factory methods */ }

        public static ControleFilme Get(Guid id)
        {
            return Fetch(id);
        }

        protected override string Procedimento
        {
            get { return "SIVPP_ControleFilme"; }
        }
    }
}
