/*
 * Saves the mail sending parameters and checks that the password reaches ParametrosMailSenderRSW
 * only in Criptografar's form. It then reloads through the cached Instance, edits the values and
 * saves again, expecting the same single row to be updated.
 */
using System;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class MailSenderInfoTests : TesteSivpp
    {
        [Fact]
        public void ParametrosDoEnvioGravadosComASenhaCriptografada()
        {
            // Clears any Instance cached by another test so the reads below come from the table.
            MailSenderInfo.InvalidateInstance();
            MailSenderInfo novo = MailSenderInfo.NewMailSenderInfo();
            novo.Ativado = true;
            novo.DiaSemana = 5;
            novo.HorarioEnvio = new DateTime(2024, 1, 1, 18, 30, 0);
            novo.Destinatario = "gerencia@itl.com.br";
            novo.ServidorSMTP = "smtp.itl.com.br";
            novo.Senha = "segredo";
            novo.Save();

            // Criptografar must give the same text for the same input, because the stored value is
            // compared with a fresh call.
            Assert.Equal(MailSenderInfo.Criptografar("segredo"), Consultar("SELECT Senha FROM ParametrosMailSenderRSW"));
            Assert.NotEqual("segredo", MailSenderInfo.Criptografar("segredo"));

            MailSenderInfo.InvalidateInstance();
            MailSenderInfo lido = MailSenderInfo.Instance;
            // After invalidating, Instance is a new object read back from the table, with Senha
            // decrypted to plain text.
            Assert.NotSame(novo, lido);
            Assert.Equal("segredo", lido.Senha);
            Assert.Equal(5, lido.DiaSemana);
            Assert.Equal(new DateTime(2024, 1, 1, 18, 30, 0), lido.HorarioEnvio);
            lido.EnviarSabado = true;
            lido.Senha = "outra";
            lido.Save();

            MailSenderInfo relido = MailSenderInfo.GetMailSenderInfo();
            Assert.True(relido.EnviarSabado);
            Assert.Equal("outra", relido.Senha);
            Assert.Equal("gerencia@itl.com.br", relido.Destinatario);
            // The second Save updates the existing row instead of adding one.
            Assert.Equal(1, Consultar("SELECT COUNT(*) FROM ParametrosMailSenderRSW"));
            // GetMailSenderInfo leaves the cached Instance in place.
            Assert.Same(lido, MailSenderInfo.Instance);
        }
    }
}
