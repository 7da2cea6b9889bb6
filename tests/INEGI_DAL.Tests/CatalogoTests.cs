/*
 * Tests Estados and Municipios against the stub that the ServicioInegi fixture starts once for
 * this class, so every expected key, name and pob comes from that stub's data. It also expects
 * unknown keys to throw a plain Exception carrying the server's text, and an unreachable address
 * to make a call throw.
 */
using System;
using System.Linq;
using INEGI_DAL.Models;
using Xunit;

namespace INEGI_DAL.Tests
{
    public class CatalogoTests : IClassFixture<ServicioInegi>
    {
        [Fact]
        public void EstadosAllTraeTodosLosEstados()
        {
            // Assert.Equal compares sequences in order, so all() must return the states in this
            // order.
            Assert.Equal(new[] { "01", "19", "32" }, new Estados().all().Select(d => d.cve_agee));
        }

        [Fact]
        public void EstadosCveTraeElEstado()
        {
            Dato estado = new Estados().cve("32");
            Assert.Equal("Zacatecas", estado.nom_agee);
            Assert.Equal("1622138", estado.pob);
        }

        [Fact]
        public void EstadosNombreBuscaSinDistinguirMayusculasNiPerderAcentos()
        {
            // The upper-case, accented query must still find exactly one state.
            Assert.Equal("19", Assert.Single(new Estados().nombre("LEÓN")).cve_agee);
        }

        [Fact]
        public void MunicipiosAllTraeLosDelEstado()
        {
            Assert.Equal(new[] { "026", "039" }, new Municipios().all("19").Select(d => d.cve_agem));
        }

        [Fact]
        public void MunicipiosCveTraeElMunicipio()
        {
            Assert.Equal("Guadalupe", Assert.Single(new Municipios().cve("32", "017")).nom_agem);
        }

        [Fact]
        public void MunicipiosNombreGuardaSoloLosDelEstado()
        {
            // "Guadalupe" also names municipality 017 of state 32, so only state 19's match may be
            // returned.
            Assert.Equal("026", Assert.Single(new Municipios().nombre("19", "Guadalupe")).cve_agem);
        }

        [Fact]
        public void ClaveDesconocidaLanzaLaDescripcionDelServidor()
        {
            Assert.Equal("Not Found", Assert.Throws<Exception>(() => new Estados().cve("99")).Message);
            Assert.Equal("Not Found", Assert.Throws<Exception>(() => new Municipios().cve("32", "999")).Message);
        }

        [Fact]
        public void ServidorQueNoRespondeLanza()
        {
            string wsInegi = Properties.Settings.Default.wsInegi;
            // The address is swapped only while the instance is built and restored in finally, so
            // later tests keep the stub. The test passes only if Estados keeps the address it read
            // when constructed.
            Properties.Settings.Default["wsInegi"] = "http://127.0.0.1:1/wscatgeo/,mgee,mgem,buscar";
            Estados estados;
            try
            {
                estados = new Estados();
            }
            finally
            {
                Properties.Settings.Default["wsInegi"] = wsInegi;
            }
            Assert.ThrowsAny<Exception>(() => estados.all());
        }
    }
}
