/*
 * Tests ParametrosFotoLocal, the photo-parameter record, through its static factory, its cached
 * per-company Instance, and its Try methods that report results as a Mensagem instead of throwing.
 * The constructor clears the static cache and sets the static company id before each test, because
 * static state would otherwise carry over between tests.
 */
using System;
using OtimizaCoreSF;
using SIVPP.Library.ParametrosFotos;
using SIVPP.Library.Security;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ParametrosFotoLocalTests : TesteSivpp
    {
        public ParametrosFotoLocalTests()
        {
            ParametrosFotoLocal.Instance = null;
            ParametrosFotoLocal.EmpresaId = Empresa;
        }

        [Fact]
        public void NovoSalvoAlteradoEExcluidoPelosTry()
        {
            ParametrosFotoLocal parametros;
            Assert.True(ParametrosFotoLocal.TryNew(Empresa, out parametros).Sucesso);
            parametros.FotoPadraoCIV = "DIA";
            parametros.FormatoVideo = "mp4";
            Assert.True(ParametrosFotoLocal.TrySave(ref parametros).Sucesso);

            ParametrosFotoLocal lido;
            Assert.True(ParametrosFotoLocal.TryGet(parametros.Id, out lido).Sucesso);
            Assert.Equal("DIA", lido.FotoPadraoCIV);
            Assert.Equal(Empresa, lido.Principal_EmpresaId);
            lido.TamanhoFoto = 120;
            // Saving an object that was already saved updates it: the COUNT below stays at 1 and
            // the new TamanhoFoto is read back.
            Mensagem alteracao = ParametrosFotoLocal.TrySave(ref lido);

            Assert.True(alteracao.Sucesso, alteracao.ToString());
            Assert.Equal(120, Consultar("SELECT TamanhoFoto FROM SIVPP_ParametrosFotos"));
            Assert.Equal(1, Consultar("SELECT COUNT(*) FROM SIVPP_ParametrosFotos"));
            Assert.True(ParametrosFotoLocal.TryDelete(parametros.Id).Sucesso);
            Assert.Equal(0, Consultar("SELECT COUNT(*) FROM SIVPP_ParametrosFotos"));
        }

        [Fact]
        public void TrySaveDevolveAsRegrasQuebradas()
        {
            ParametrosFotoLocal parametros = ParametrosFotoLocal.New(Empresa);
            parametros.FotoPadraoCIV = "DIA";
            parametros.FormatoVideo = "mp4";
            // CopiarVideos true with no destination folder breaks a validation rule. TrySave
            // returns the rule text in its message and writes no row.
            parametros.TamanhoFoto = 30;
            parametros.CopiarVideos = true;

            Mensagem msg = ParametrosFotoLocal.TrySave(ref parametros);

            Assert.False(msg.Sucesso);
            Assert.Contains("A pasta de destino dos vídeos deve ser informada!", msg.ToString());
            Assert.Equal(0, Consultar("SELECT COUNT(*) FROM SIVPP_ParametrosFotos"));
        }

        [Fact]
        public void TryDevolvemAFalhaDoBanco()
        {
            ParametrosFotoLocal nulo = null;
            // A null reference yields a failed Mensagem rather than an exception.
            Assert.False(ParametrosFotoLocal.TrySave(ref nulo).Sucesso);
            // Points the static connection string at an unreachable server with a one-second
            // timeout, so the following calls fail at the database. TryGet then also sets its out
            // value to null.
            SIVPP.Library.Database.SivppConnection = "Data Source=localhost,1;Connect Timeout=1;User ID=x;Password=x";

            ParametrosFotoLocal lido;
            Mensagem msg = ParametrosFotoLocal.TryGet(Guid.NewGuid(), out lido);

            Assert.False(msg.Sucesso);
            Assert.Null(lido);
            Assert.False(ParametrosFotoLocal.TryDelete(Guid.NewGuid()).Sucesso);
        }

        [Fact]
        public void InstanciaDaEmpresaERenovacao()
        {
            // Instance takes the company from the current Csla user, so a principal is set first.
            // With no saved row, the instance comes back new for that company.
            Csla.ApplicationContext.User = new SivppPrincipal(new SivppIdentity("ana", Empresa), new string[0]);
            ParametrosFotoLocal nova = ParametrosFotoLocal.Instance;
            Assert.True(nova.IsNew);
            Assert.Equal(Empresa, nova.Principal_EmpresaId);

            nova.FotoPadraoCIV = "TRA";
            nova.FormatoVideo = "avi";
            nova.Save();
            // RenovarInstancia drops the cached object so the next read loads the saved row;
            // repeated reads after that return the same object.
            ParametrosFotoLocal.RenovarInstancia();

            Assert.False(ParametrosFotoLocal.Instance.IsNew);
            Assert.Equal("TRA", ParametrosFotoLocal.Instance.FotoPadraoCIV);
            Assert.Same(ParametrosFotoLocal.Instance, ParametrosFotoLocal.Instance);
            // Clears the user so later tests start without a principal. This line runs only if
            // every assertion above passed.
            Csla.ApplicationContext.User = null;
        }
    }
}
